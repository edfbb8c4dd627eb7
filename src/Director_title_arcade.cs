using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Director_title_arcade : MonoBehaviour
{
	
	/** Name of the level to begin the game in */
	public string startLevel;
	
	/** Subtitle text under the main logo screen */
	public GUIText subtitle;
	
	/** "If you dare" - the speel that appears in the corner of the loading screen */
	public GUIText ifYouDare;
	
	/** Time to wait on the page before starting the game on its own */
	public float startTimeout;
	
	/** Cooldown counter. When this reaches zero, the game will autostart. */
	private float startCooldown;
	
	/** Root of the hierarchy for all the player models on the pedestals */
	public Transform pedestalRoot;
	
	public AudioClip joinSound;
	
	public BlockMeter timerMeter;
	
	/** Persistent game settings */
	private GameSettings settings;

	
	/** An overall player kill counter which is not currently saved to disk */
	private int persistentKills;
	
	public GUIText pressStart;
	
	public GUIText credits;
	
	
	void Start()
	{
		// Arcade mode always marks the tutorial as done, so OnBeginPlay always loads startLevel.
		PlayerPrefs.SetInt("TutorialComplete", 1);
		Screen.showCursor = false;
		
		persistentKills = PlayerPrefs.GetInt("kills", 0);
		settings = GameSettings.GetSingleton();

		foreach(Transform t in pedestalRoot) {
			t.gameObject.SetActiveRecursively(false);
		}
		
		startCooldown = startTimeout;
		
		string[] adv = { "ANNIHILATION", "LEGENDS", "RECKONING", "ORIGINS", "FOREVER",
			"ADVENTURES", "APOCALYPSE", "SLAYERS FROM HELL", "CHAMPIONS",
			"BLOODSTORM", "BLOODBATH", "CRUSADE", "RETRIBUTION", "MURDER SIMULATOR",
			"JUDGMENT DAY", "HELL ON EARTH", "RESURRECTION" };
		string[] loc = { "", "", "IN HELL", "FROM HELL", "OF DEATH", "OF BLOOD" };
		string advString = adv[UnityEngine.Random.Range(0, adv.Length)];
		string locString = loc[UnityEngine.Random.Range(0, loc.Length)];
		
		
		StartCoroutine("SwitchDisplay");

	}
	
	private bool GetStartDown(int i) {
		return Input.GetButtonDown("Start_" + (i + 1))
			|| Input.GetButtonDown("Attack_" + (i + 1))
			|| Input.GetButtonDown("Block_" + (i + 1));
	}
	
	void Update()
	{
		
		/* Wait for players to join. */
		bool[] active = settings.activePlayers;
		
		// Any player can join at any time with Start, Attack or Block.
		for(int i = 0; i < active.Length; i++) {
			if(GetStartDown(i)) {
				settings.activePlayers[i] = true;
				
				Transform p = pedestalRoot.Find("Player" + (i + 1));
				p.gameObject.SetActiveRecursively(true);
				
				audio.PlayOneShot(joinSound);
			}
		}
		
		// Unlike the main title screen there is no lock here, so OnBeginPlay runs on every frame
		// until the level finishes loading.
		if(startCooldown <= 0) {
			OnBeginPlay();
		} else {
			foreach(bool b in active) {
				if(b) {
					startCooldown -= Time.deltaTime;
					timerMeter.enabled = true;
					timerMeter.SetBlocks( startCooldown * (timerMeter.maxBlocks / startTimeout) );
					break;
				}
			}
		}
		
		// The coin button jumps straight to the versus arena.
		if(Input.GetButtonDown("Coin")) {
			Application.LoadLevel("6_asgard");
		}
		
		if(Input.GetButtonDown("Quit") || Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
	
	public void OnBeginPlay()
	{
		Application.DontDestroyOnLoad(settings.gameObject);
		if(PlayerPrefs.HasKey("TutorialComplete")) {
			Application.LoadLevel(startLevel);
		} else {
			Application.LoadLevel("3_tutorialgard");
		}
	}
	
	private IEnumerator SwitchDisplay()
	{
		float delay = 10f;
		
		yield return new WaitForSeconds(delay);
		pressStart.gameObject.active = false;
		credits.gameObject.active = true;
		
		yield return new WaitForSeconds(delay);
		pressStart.gameObject.active = true;
		credits.gameObject.active = false;
		pressStart.SendMessage("Start");
		
		StartCoroutine("SwitchDisplay");
	}
}
