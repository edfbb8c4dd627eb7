using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Urverden.Data;
using SerializedData;

/**
 * Handles the main monologue that plays when you start a new game.
 * Everything is displayed using TextTicker Text objects. There is one text object
 * for each part of the introduction, and they are all disabled by default.
 */

public class Director_intro_interbeing : MonoBehaviour {
	
	/** Container for all the text objects used in the introduction */
	public Transform textRoot;
	
	/** The introduction script container that is currently playing. */
	private Transform currentStage;
	
	/** The introduction script container that should be displayed after this one */
	private Transform nextStage;
	
	
	/** How long to wait before starting the script */
	public float waitBeforeStarting = 8;
	
	/** A period of downtime after each text clip has been displayed */
	public float extraTime = 2;
	

	/** The current stage of the introduction. */
	public int introStage = 1;
	
	/** Prefix for the container objects used in the sequence. These should be given
	 * names like intro_1, intro_2, intro_3, etc.
	 */
	private string sequenceName = "intro";
	
	/** When true, the player is choosing the avatar for their character */
	private bool chooseAvatar;
	
	/** The character */
	private CharacterData character;
	
	void Start() {
		StartCoroutine(DoWait());
	}
	
	/// <summary>
	/// Gives the scene a fixed pause before the first stage; calling Done with no current stage
	/// looks up intro_1 without advancing the counter.
	/// </summary>
	IEnumerator DoWait() {
		yield return new WaitForSeconds(waitBeforeStarting);
		Done();
	}
	
	void Update() {
		// Any key first skips the ticking text, and only a second press once the text has finished
		// moves on to the next stage.
		if(currentStage != null && Input.anyKeyDown) {
			TextTicker ticker = currentStage.gameObject.GetComponent<TextTicker>();
			if(!ticker.Finished) {
				ticker.Skip();
			} else {
				Done();
			}
		}
	}
	
	IEnumerator DoScript() {
		currentStage.gameObject.SetActiveRecursively(true);
		TextTicker ticker = currentStage.gameObject.GetComponent<TextTicker>();
		// The stage stays up for its full ticker time plus extraTime, e.g. 6 + 2 = 8 seconds,
		// unless a key press ends it early.
		yield return new WaitForSeconds(ticker.TotalTime + extraTime);
		Done();
	}
	
	void Done() {
		// Stops the pending timer so a skipped stage cannot advance the sequence a second time
		// when its wait expires.
		StopAllCoroutines();
		if(currentStage != null) {
			// Children are detached before the container is destroyed so they are not destroyed
			// with it.
			currentStage.transform.DetachChildren();
			Destroy(currentStage.gameObject);
			introStage++;
		}
		// A missing child ends the sequence, so stage numbers must run without gaps, e.g. intro_1,
		// intro_2, intro_3.
		currentStage = textRoot.Find(sequenceName + "_" + introStage);
		
		if(currentStage != null) {
			StartCoroutine(DoScript());
		}  else {
			// The first sequence leads into avatar choice; the post sequence leads into the game
			// itself.
			if(sequenceName == "intro") {
				OnCharSelect();
			} else {
				OnStartGame();
			}
		}
	}
	
	void OnStartGame() {
		character.SaveToFile(character.filename);
		PlayerPrefs.SetString("characterFile", character.filename);
		Application.LoadLevel("991_urverden_overworld");
	}
	
	void OnCharSelect() {
		character = CreateChar();
		chooseAvatar = true;
	}
	
	void OnGUI() {
		if(chooseAvatar) {
			if(GUI.Button(new Rect(100,100,200,200), new GUIContent(character.name))) {
				chooseAvatar = false;
				// Switches to the intro_post_N containers and restarts numbering at 1 for them.
				sequenceName = "intro_post";
				introStage = 1;
				Done();
			}
		}
	}
	
	CharacterData CreateChar() {
		CharacterData c = new CharacterData();
		Culture culture = Culture.fromFile("cultures_base.json");
		
		c.name = string.Format("{0} {1}", 
			culture.male[Random.Range(0, culture.male.Count)],
			culture.createSurname()
			);
		
		// Every new character starts at the same fixed world grid position.
		c.worldPosition = new int[]{50,50};
		
		return c;
	}
}
