// Starts the game at the title screen, plays into the first dungeon as a player would, and prints
// what the player sees. "arcade" starts the arcade title instead, "intro" the intro and overworld.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	// A button or key of the player's, pressed for a frame and let go.
	public static void Press(string button)
	{
		Input.SetButton(button, true);
		Host.RunFrames(1);
		Input.SetButton(button, false);
		Host.RunFrames(1);
	}

	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "arcade") {
			Arcade();
			return;
		}
		if (args.Length > 0 && args[0] == "intro") {
			Intro();
			return;
		}
		Scenes.Register();
		Host.StartScene(Scenes.Title);
		Host.RunFrames(3);
		Console.WriteLine("Title: " + GameObject.Find("gold").guiText.text);

		// Single player (the first button), then depth 1 (the first depth button).
		Press("Attack_0");
		Press("Attack_0");
		Host.RunFrames(2);
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);

		// A few seconds of play, walking right.
		Input.SetAxis("Horizontal_0", 1);
		Host.RunFrames(150);
		Input.SetAxis("Horizontal_0", 0);
		Host.RunFrames(10);

		Dungeon();
		Console.WriteLine(GameObject.Find("lives").guiText.text);
		Players();
		Rooms();
	}

	static void Dungeon()
	{
		Console.WriteLine("Dungeon: " + GameObject.Find("DungeonText").guiText.text);
		Console.WriteLine(GameObject.Find("DepthText").guiText.text);
	}

	static void Players()
	{
		Director director = Director.GetSingleton();
		for (int i = 0; i < 4; i++) {
			if (director.playerDudes[i] != null) {
				SwordzDude player = director.playerDudes[i].GetComponent<SwordzDude>();
				Console.WriteLine("Player " + (i + 1) + " (" + GameObject.Find("status_P" + (i + 1)).guiText.text + ") wields the "
					+ player.mainWeapon.weaponName + " at " + player.transform.position);
			}
		}
	}

	static void Rooms()
	{
		Console.WriteLine("Rooms of the floor:");
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform))) {
			if (t.parent == null && t.name.StartsWith("chunk_")) {
				Console.WriteLine("  " + t.name + " at " + t.position);
			}
		}
	}

	// The arcade build: level 0 is the arcade title; two players join, the countdown starts the dungeon.
	static void Arcade()
	{
		Scenes.Register(Scenes.ArcadeTitle);
		Host.StartScene(Scenes.ArcadeTitle);
		Host.RunFrames(1);
		Press("Start_1");
		Press("Attack_2");
		bool[] joined = GameSettings.GetSingleton().activePlayers;
		for (int i = 0; i < 4; i++) {
			if (joined[i]) {
				Console.WriteLine("Player " + (i + 1) + " joined");
			}
		}
		// The 2 s countdown, then the level load.
		Host.RunFrames(120);
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);
		Players();
	}

	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Host.RunFrames(1);
		Input.SetKey(key, false);
		Host.RunFrames(1);
	}

	// A key shows the whole stage, another goes on to the next.
	static void Stage(string name)
	{
		Transform stage = GameObject.Find("Text").transform.Find(name);
		Key(KeyCode.Space);
		Console.WriteLine("Intro: " + stage.guiText.text.TrimEnd().Replace("\n", " / "));
		Key(KeyCode.Space);
	}

	static OverworldController Character()
	{
		return UnityEngine.Object.FindObjectOfType(typeof(OverworldController)) as OverworldController;
	}

	static string Where(OverworldController c)
	{
		int[] cell = SerializedData.BaseData.StoreFakeVector2(c.transform.position - new Vector3(0.5f, 0, 0.5f));
		return "cell " + cell[0] + "," + cell[1] + ", " + c.dayNight.gameTime.ToString("yyyy-MM-dd HH:mm:ss");
	}

	// The intro makes a character and starts the overworld; Coin saves the world, which the next start
	// loads; the character walks into the nearest dungeon site and enters it.
	static void Intro()
	{
		Scenes.Register();
		Host.StartScene(Scenes.Intro);
		// The intro waits 8 s before its first stage.
		Host.RunFrames(410);
		Stage("intro_1");
		Stage("intro_2");
		// The character's button, GUI.Button(100, 100, 200, 200): the mouse counts from the bottom.
		Input.mousePosition = new Vector3(200, Screen.height - 200, 0);
		Input.SetMouseButton(0, true);
		Host.RunFrames(1);
		Input.SetMouseButton(0, false);
		Host.RunFrames(1);
		Stage("intro_post_1");
		// A second for the overworld to set up and draw the land around the character.
		Host.RunFrames(50);
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);
		OverworldController c = Character();
		Console.WriteLine("Character: " + c.data.name + " (" + PlayerPrefs.GetString("characterFile") + "), " + Where(c));
		int chunks = 0;
		foreach (Transform t in c.overworld.scenery) {
			if (t.name == "chunk(Clone)") {
				chunks++;
			}
		}
		Console.WriteLine("Chunks drawn: " + chunks);
		Press("Coin");
		Console.WriteLine("World saved: " + PlayerPrefs.GetString("worldFile"));

		// A new start of the game: the world named in the preferences, with its saved sites.
		Host.StartScene(Scenes.World);
		Host.RunFrames(50);
		c = Character();
		List<string> names = new List<string>();
		GameObject site = null;
		foreach (GameObject s in c.overworld.sites) {
			names.Add(s.name + " (" + s.GetComponent<Site>().data.siteType + ")");
			if (s.GetComponent<Site>().data.siteType == "dungeon" && (site == null
				|| Vector3.Distance(s.transform.position, c.transform.position) < Vector3.Distance(site.transform.position, c.transform.position))) {
				site = s;
			}
		}
		Console.WriteLine("Sites: " + string.Join(", ", names));

		// Walk with player 1's stick until the character is on the site, then the physics contact.
		Vector3 to = site.transform.position - c.transform.position;
		to.y = 0;
		int frames = 0;
		for (; to.magnitude > 0.5f; frames++) {
			Input.SetAxis("Horizontal_1", to.x / to.magnitude);
			Input.SetAxis("Vertical_1", to.z / to.magnitude);
			Host.RunFrames(1);
			to = site.transform.position - c.transform.position;
			to.y = 0;
		}
		Input.SetAxis("Horizontal_1", 0);
		Input.SetAxis("Vertical_1", 0);
		c.SendMessage("OnTriggerEnter", site.collider);
		Console.WriteLine("Walked " + (frames * 0.02f).ToString("0.00") + " s to " + Where(c) + ": " + c.siteGUI.GetComponentInChildren<GUIText>().text);
		Press("Attack_1");
		Host.RunFrames(5);
		Console.WriteLine("Level loaded: " + Application.loadedLevelName + " (" + GameSettings.GetSingleton().dungeonFile + ")");
		Dungeon();
		Rooms();
	}
}
