using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 4: a dungeon level starts from the settings the title leaves behind.
public class LevelStartTests
{
	[Fact]
	public void DungeonLevelSetsUpPlayersFloorNameDepthMusicAndGold()
	{
		Play.Reset();
		GameSettings settings = new GameObject("GameSettings").AddComponent<GameSettings>();
		settings.dungeonLevel = 3;
		settings.activePlayers = new bool[] { true, true, false, false };
		Object.DontDestroyOnLoad(settings);
		Host.StartScene(Scenes.Dungeon);
		Host.RunFrames(2);

		Director director = Director.GetSingleton();
		Assert.Equal(3, director.dungeonLevel);
		for (int i = 0; i < 2; i++) {
			Assert.Equal("broadsword", director.playerDudes[i].GetComponent<SwordzDude>().mainWeapon.weaponName);
		}
		Assert.True(GameObject.Find("Dude_P3") == null);
		Assert.Equal("Slayer 2", GameObject.Find("status_P2").guiText.text);
		Assert.True(GameObject.Find("status_P3") == null);
		Assert.Equal("Depth: 3", GameObject.Find("DepthText").guiText.text);
		Assert.Equal("0 gold", GameObject.Find("lives").guiText.text);
		Assert.Equal("dungeon_3", director.audio.clip.name);
		Assert.True(director.audio.isPlaying);

		// The floor: rooms from Resources/Chunks/dungeon ending in the end room, ringed by empty
		// chunks of the one tileset the dungeon's name picks.
		string name = GameObject.Find("DungeonText").guiText.text;
		Assert.False(string.IsNullOrEmpty(name));
		HashSet<string> rooms = new HashSet<string>();
		foreach (Transform t in Object.FindObjectsOfType(typeof(Transform))) {
			if (t.parent == null && t.name.StartsWith("chunk_") || t.name.StartsWith("empty_")) {
				rooms.Add(t.name);
			}
		}
		Assert.Contains("chunk_end", rooms);
		Assert.Contains("chunk_junction", rooms);
		Assert.Single(rooms, r => r.StartsWith("empty_"));
	}
}
