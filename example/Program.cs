// Starts the game at the title screen, plays into the first dungeon as a player would, and prints
// what the player sees.
using System;
using UnityEngine;

public static class Program
{
	static void Press(string button)
	{
		Input.SetButton(button, true);
		Host.RunFrames(1);
		Input.SetButton(button, false);
		Host.RunFrames(1);
	}

	public static void Main()
	{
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

		Director director = Director.GetSingleton();
		Console.WriteLine("Dungeon: " + GameObject.Find("DungeonText").guiText.text);
		Console.WriteLine(GameObject.Find("DepthText").guiText.text);
		Console.WriteLine(GameObject.Find("lives").guiText.text);
		SwordzDude player = director.playerDudes[0].GetComponent<SwordzDude>();
		Console.WriteLine("Player 1 (" + GameObject.Find("status_P1").guiText.text + ") wields the " + player.mainWeapon.weaponName
			+ " at " + player.transform.position);
		Console.WriteLine("Rooms of the floor:");
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform))) {
			if (t.parent == null && t.name.StartsWith("chunk_")) {
				Console.WriteLine("  " + t.name + " at " + t.position);
			}
		}
	}
}
