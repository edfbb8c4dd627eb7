/*
 * Loads or creates the player's character and places this object on the overworld grid. It also
 * keeps the day-night clock in step with the character's saved time. Trigger events track which
 * site the player is standing on and show an "Enter" prompt for it. Update advances game time
 * while the player moves, enters the current site on the Attack button and toggles the overworld
 * GUI on Dodge. Entering a site first saves the character, then records the site file in settings
 * and PlayerPrefs, and finally loads the scene that matches the site type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SerializedData;
using Urverden.Data;

public class OverworldController : MonoBehaviour {

	public Overworld overworld;

	public GUI_Inventory inventoryGui;

	public string characterFile;
	public bool newCharacter;

	public GameSettings settings;

	public Transform currentSite;
	public Transform siteGUI;
	public Transform overworldGUI;
	public DayNightCycle dayNight;

	public int humanPlayer = 1;

	public Urverden.Data.CharacterData data;

	// Use this for initialization
	void Start () {
		StartCoroutine("Setup");
	}

	IEnumerator Setup() {
		// Waits 0.01 seconds of game time, so Setup resumes on a later frame than Start before it
		// reads overworld sites and grid.
		yield return new WaitForSeconds(0.01f);

		// Clearing the remembered key stops the PlayerPrefs fallback below from reloading an
		// earlier save; a characterFile set in the Inspector still loads.
		if(newCharacter) {
			PlayerPrefs.DeleteKey("characterFile");
		}

		// The Inspector value takes priority, and PlayerPrefs only fills an empty file name.
		if(String.IsNullOrEmpty(characterFile) && PlayerPrefs.HasKey("characterFile")) {
			characterFile = PlayerPrefs.GetString("characterFile");
		}

		if(!String.IsNullOrEmpty(characterFile)) {
			data = BaseData.LoadFromFile<CharacterData>(characterFile);
			Debug.Log("loaded character " + characterFile);

			// A loaded save whose time is zero gets the same fixed start time as a freshly made
			// character.
			if(data != null && data.time==0) {
				DateTime now = new DateTime(700, 5, 1, 10, 0, 0);
				data.time = now.Ticks;
			}
		}

		// Reached when no file name was found or the load gave null; builds a character with a
		// random male first name and surname and places it at a random site.
		if(data == null) {

			data = new CharacterData();

			// randomize character
			Culture cult = Culture.fromFile("cultures_base.json");
			data.name = string.Format("{0} {1}", cult.male[UnityEngine.Random.Range(0,cult.male.Count)], cult.createSurname());

			// place character in world
			Vector3 realPos = overworld.sites[UnityEngine.Random.Range(0,overworld.sites.Count)].transform.position;
			data.worldPosition = BaseData.StoreFakeVector2(realPos);

			DateTime now = new DateTime(700, 5, 1, 10, 0, 0);
			data.time = now.Ticks;
		}

		// place character
		transform.position = BaseData.ConvertFakeVector2(data.worldPosition);
		// Adds 0.5 on x and z to centre the character in its grid cell, and raises y by the cell's
		// grid value times maxElevation; for example a value of 0.4 with maxElevation 10 gives y
		// offset 0.5 + 4 = 4.5.
		transform.position += new Vector3(0.5f, 0.5f + overworld.grid[data.worldPosition[0],data.worldPosition[1]] * overworld.maxElevation, 0.5f);

		// day-night particle effects
		dayNight.gameTime = new DateTime(data.time);
		// A zero tick applies the loaded time without advancing it.
		dayNight.OnTick(0);

		// preload character equipment
		inventoryGui.OnEquipmentChange(data);
	}

	void OnTriggerEnter(Collider c) {
		if(c.gameObject.CompareTag("OverworldSite")) {
			currentSite = c.transform;
			siteGUI.gameObject.SetActiveRecursively(true);

			GUIText gt = siteGUI.GetComponentInChildren(typeof(GUIText)) as GUIText;
			gt.text = "Enter " + currentSite.name;
		}
	}

	void OnTriggerExit(Collider c) {

		// Only leaving the current site clears currentSite, but any trigger exit hides the prompt.
		if(c.transform == currentSite) {
			currentSite = null;
		}

		siteGUI.gameObject.SetActiveRecursively(false);
	}

	// Update is called once per frame
	void Update () {

		// Game time runs only while this player's movement axes are nonzero, at twice the real
		// elapsed time.
		if(Input.GetAxis("Horizontal_"+humanPlayer) != 0 || Input.GetAxis("Vertical_"+humanPlayer) != 0) {
			dayNight.OnTick(Time.deltaTime * 2);
		}

		if(Input.GetButtonDown("Attack_"+humanPlayer) && currentSite != null) {
			OnEnterSite(currentSite);
		}

		if(Input.GetButtonDown("Dodge_"+humanPlayer)) {
			if(overworldGUI.gameObject.active) {
				overworldGUI.gameObject.SetActiveRecursively(false);
			}
			else {
				overworldGUI.gameObject.SetActiveRecursively(true);
			}
		}
	}

	public bool OnSaveGame() {

		if(String.IsNullOrEmpty(characterFile)) {
			characterFile = string.Format("../Save/character_{0}.json",data.name);
		}

		// Subtracts the x and z half-cell offset that Setup added, so saving and reloading puts
		// the character back in the same cell.
		data.worldPosition = SerializedData.BaseData.StoreFakeVector2(transform.position - new Vector3(0.5f, 0, 0.5f));
		data.time = dayNight.gameTime.Ticks;
		data.SaveToFile(characterFile);

		// Lets the next Setup find this save when characterFile is empty.
		PlayerPrefs.SetString("characterFile", characterFile);

		return true;
	}

	public void OnEnterSite(Transform site) {

		// Saves before the scene changes, so position and time survive the level load.
		OnSaveGame();

		Site s = site.GetComponent(typeof(Site)) as Site;

		settings.dungeonFile = s.filename;
		PlayerPrefs.SetString("siteFile", s.filename);
		// Keeps settings alive across LoadLevel, so dungeonFile is still readable in the loaded
		// scene.
		DontDestroyOnLoad(settings);

		// load dungeon level
		if("dungeon".Equals(s.data.siteType)) {
			Application.LoadLevel("995_urverden_dungeon");
		}
		if("village".Equals(s.data.siteType)) {
			Application.LoadLevel("992_urverden_village");
		}
	}
}
