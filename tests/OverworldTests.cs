/*
 * Plays the overworld through files saved in a fresh temporary folder per test. It covers a seeded
 * continent generated, saved and reloaded around a site, and a saved character placed, moved and
 * sent into a dungeon site. It also covers a missing character file replaced by a new character,
 * the intro running into the overworld, and the biome table. Enter writes the character file and
 * names it in PlayerPrefs before starting the world scene. NewWorld likewise names the world file,
 * so every later Enter in the same test loads that world.
 */
using System;
using System.IO;
using System.Linq;
using SerializedData;
using UnityEngine;
using Urverden.Data;
using Xunit;

public class OverworldTests
{
	const string Intro = Scenes.Intro, World = Scenes.World, Dungeon = Scenes.SiteDungeon;

	// The overworld scene with this character saved and named in PlayerPrefs, set up.
	static OverworldController Enter(CharacterData character)
	{
		// A null character skips the save, so the scene starts with whatever char.json the folder
		// holds, or none.
		if (character != null) {
			character.SaveToFile("char.json");
		}
		PlayerPrefs.SetString("characterFile", "char.json");
		Host.StartScene(World);
		Host.RunFrames(3);
		return UnityEngine.Object.FindObjectOfType(typeof(OverworldController)) as OverworldController;
	}

	// A new world made in the overworld scene and saved as the world file the next scene loads.
	static ContinentGenerator NewWorld(int seed)
	{
		// The seed fixes Unity's random state before the scene builds, so NewWorld(5) always
		// starts from the same state. The throwaway character stands at (32, 32).
		UnityEngine.Random.seed = seed;
		ContinentGenerator gen = Enter(new CharacterData { name = "A", worldPosition = new[] { 32, 32 } }).overworld.continentGen;
		gen.SaveToFile("world.json");
		PlayerPrefs.SetString("worldFile", "world.json");
		return gen;
	}

	[Fact]
	public void ANewWorldIsSavedAndLoadedWithItsSitesAroundTheFocus()
	{
		Play.InTemp(() => {
			ContinentGenerator gen = NewWorld(5);
			Assert.Equal(new DateTime(700, 5, 1, 10, 0, 0).Ticks, BaseData.LoadFromFile<ContinentData>("world.json").time);
			float[,] h = gen.grid;
			Assert.All(h.Cast<float>(), v => Assert.InRange(v, 0f, 1f));
			for (int i = 0; i < gen.width; i++) {
				// Four heights in 0 to 1 can add up to 0 only if each one is 0, so the grid's
				// whole border ring is at height 0. Width indexes both axes, so the grid is
				// square.
				Assert.Equal(0f, h[0, i] + h[i, 0] + h[gen.width - 1, i] + h[i, gen.width - 1]);
			}
			// Sites stand only on cells higher than 0.15.
			Assert.All(gen.sites, s => Assert.True(h[s.position[0], s.position[1]] > 0.15f));
			Assert.Contains(gen.sites, s => s.siteType == "village");
			Assert.Contains(gen.sites, s => s.siteType == "dungeon");
			Assert.All(gen.sites.Where(s => s.dungeon != null), s => Assert.InRange(s.dungeon.floors.Count, 2, 4));
			// Pixels are grouped by their cell's biome. Each group must hold one colour, and no
			// two biomes may share a colour, so the texture colours biomes one to one.
			var colours = (from x in Enumerable.Range(0, gen.width) from y in Enumerable.Range(0, gen.height)
				group gen.terrainTex.GetPixel(x, y) by Overworld.GetBiome(h[x, y], gen.temperatureGrid[x, y], gen.moistureGrid[x, y])).ToList();
			Assert.All(colours, g => Assert.Single(g.Distinct()));
			Assert.Equal(colours.Count, colours.Select(g => g.First()).Distinct().Count());

			SiteData site = gen.sites[0];
			// Re-entering with a character at the first site loads the saved world, and forty
			// frames pass before the checks.
			Overworld ow = Enter(new CharacterData { name = "B", worldPosition = site.position }).overworld;
			Host.RunFrames(40);
			ContinentGenerator loaded = ow.continentGen;
			foreach (var pair in new[] { (h, loaded.grid), (gen.temperatureGrid, loaded.temperatureGrid), (gen.moistureGrid, loaded.moistureGrid) }) {
				// Loaded grids may differ from the generated ones by up to 1/255 per cell, one
				// step of an 8-bit value.
				Assert.All(pair.Item1.Cast<float>().Zip(pair.Item2.Cast<float>()), v => Assert.InRange(v.First - v.Second, -1f / 255, 1f / 255));
			}
			Assert.Equal(gen.sites.Select(s => s.name), ow.sites.Select(o => o.name));
			// Each site object's local position, turned back into an int pair, must equal its
			// site's position.
			Assert.Equal(gen.sites.Select(s => s.position), ow.sites.Select(o => BaseData.StoreFakeVector2(o.transform.localPosition)));
			Assert.Equal(gen.sites.Select(s => s.name), ow.sites.Select(o => o.GetComponentInChildren<TextMesh>().text));
			// Saving the loaded world again keeps one site file per site.
			loaded.SaveToFile("again.json");
			Assert.Equal(gen.sites.Count, BaseData.LoadFromFile<ContinentData>("again.json").siteFiles.Count);

			// Land chunks, in their biome's material, around the focus's cell in the scenery.
			var chunks = ow.scenery.Cast<Transform>().Where(t => t.name == "chunk(Clone)").ToList();
			// land(dx) lists the cells of the 32 by 32 window around the site, moved dx in x. It
			// keeps only cells inside the 64 by 64 grid that are above height 0.05, and encodes
			// each as x * 64 + z. For example, cell (3, 10) becomes 202.
			Func<int, int[]> land = dx => (from x in Enumerable.Range(site.position[0] + dx - 16, 32) from z in Enumerable.Range(site.position[1] - 16, 32)
				where x >= 0 && z >= 0 && x < 64 && z < 64 && loaded.grid[x, z] > 0.05f select x * 64 + z).ToArray();
			// The chunks must match that window exactly, compared as sorted codes.
			Assert.Equal(land(0).OrderBy(i => i), chunks.Select(t => (int)t.localPosition.x * 64 + (int)t.localPosition.z).OrderBy(i => i));
			foreach (Transform t in chunks) {
				int x = (int)t.localPosition.x, z = (int)t.localPosition.z;
				string biome = Overworld.GetBiome(loaded.grid[x, z], loaded.temperatureGrid[x, z], loaded.moistureGrid[x, z]);
				Assert.Equal("block_" + biome, t.renderer.sharedMaterial.name);
			}
			// Shift is +20 for a site left of the middle and -20 otherwise. Moving the scenery by
			// -shift brings that window into view. After a second, every land cell in it must have
			// a chunk, while older chunks may remain.
			int shift = site.position[0] < 32 ? 20 : -20;
			ow.scenery.position = new Vector3(-shift, 0, 0);
			Play.Seconds(1);
			Assert.Subset(ow.scenery.Cast<Transform>().Where(t => t.name == "chunk(Clone)").Select(t => (int)t.localPosition.x * 64 + (int)t.localPosition.z).ToHashSet(), land(shift).ToHashSet());
			Assert.Equal(loaded.terrainTex, ow.GetComponent<Renderer>().material.mainTexture);
			// The minimap shows the overworld's map texture.
			Assert.Equal(ow.mapTexture, GameObject.Find("Minimap").guiTexture.texture);
		});
	}

	[Fact]
	public void ASavedCharacterIsPlacedAndAttackEntersADungeonSite()
	{
		Play.InTemp(() => {
			SiteData site = NewWorld(5).sites.First(s => s.siteType == "dungeon");
			DateTime time = new DateTime(700, 6, 1);
			OverworldController player = Enter(new CharacterData { name = "C", worldPosition = site.position, equipped = new[] { "longsword", null, null }, time = time.Ticks });
			// The player stands at the cell's centre, 0.5 above the height scaled by maxElevation.
			// For example, a height of 0.4 with maxElevation 10 puts the player at y 4.5.
			float y = player.overworld.grid[site.position[0], site.position[1]] * player.overworld.maxElevation;
			Assert.Equal(new Vector3(site.position[0] + 0.5f, y + 0.5f, site.position[1] + 0.5f), player.transform.position);
			Assert.Equal("longsword", player.inventoryGui.transform.Find("equip/slot_1/item").guiTexture.texture.name);

			// Five frames of movement on this controller's axis must advance the day-night clock
			// past the saved time.
			Input.SetAxis("Horizontal_1", 1);
			Host.RunFrames(5);
			Input.SetAxis("Horizontal_1", 0);
			Assert.True(player.dayNight.gameTime > time);
			// Dodge here hides the overworld GUI.
			Program.Press("Dodge_1");
			Assert.False(player.overworldGUI.gameObject.active);

			GameObject siteObject = player.overworld.sites.First(o => o.name == site.name);
			// Touching the site's collider brings up an Enter prompt with the site's name. Attack
			// then loads the dungeon scene, saves the site as the dungeon file, and saves the
			// character with the site position and current game time.
			player.SendMessage("OnTriggerEnter", siteObject.collider);
			Assert.Equal("Enter " + site.name, player.siteGUI.GetComponentInChildren<GUIText>().text);
			Program.Press("Attack_1");
			Assert.Equal(Dungeon, Application.loadedLevelName);
			Assert.Equal(site.name, BaseData.LoadFromFile<SiteData>(player.settings.dungeonFile).name);
			CharacterData saved = BaseData.LoadFromFile<CharacterData>("char.json");
			Assert.Equal(site.position, saved.worldPosition);
			Assert.Equal(player.dayNight.gameTime.Ticks, saved.time);
		});
	}

	[Fact]
	public void AMissingCharacterFileMakesANewCharacterAtASite()
	{
		Play.InTemp(() => {
			NewWorld(5);
			// Deleting the file lets the following Enter start with no character on disk.
			File.Delete("char.json");
			OverworldController player = Enter(null);
			Assert.False(string.IsNullOrEmpty(player.data.name));
			Assert.Contains(player.overworld.sites, o => BaseData.StoreFakeVector2(o.transform.position).SequenceEqual(player.data.worldPosition));
		});
	}

	[Fact]
	public void TheIntroTicksItsStagesThenTheCharactersButtonStartsTheOverworld()
	{
		Play.InTemp(() => {
			Host.StartScene(Intro);
			Transform root = GameObject.Find("Text").transform;
			GUIText first = root.Find("intro_1").guiText;
			// The arguments run expected first, so the shown text is a prefix of the full stage
			// text and is still being written after 8.2 s. The first Space completes it, and the
			// second destroys the stage and shows the next.
			Play.Seconds(8.2f);
			Assert.StartsWith(first.text, "Long ago\nintro_1\n");
			Assert.NotEqual("Long ago\nintro_1\n", first.text);
			Program.Key(KeyCode.Space);
			Assert.Equal("Long ago\nintro_1\n", first.text);
			Program.Key(KeyCode.Space);
			Assert.True(first == null);
			Assert.True(root.Find("intro_2").gameObject.active);

			Play.Seconds(3.6f);
			// After 3.6 s, a click 200 pixels in from the left and top moves to the post stage.
			// 4.2 s later the overworld is loaded with a new character saved under ../Save at (50,
			// 50).
			Input.mousePosition = new Vector3(200, Screen.height - 200, 0);
			Input.SetMouseButton(0, true);
			Host.RunFrames(1);
			Input.SetMouseButton(0, false);
			Assert.True(root.Find("intro_post_1").gameObject.active);
			Play.Seconds(4.2f);
			Assert.Equal(World, Application.loadedLevelName);
			OverworldController player = UnityEngine.Object.FindObjectOfType(typeof(OverworldController)) as OverworldController;
			Assert.Equal("../Save/character_" + player.data.name + ".json", PlayerPrefs.GetString("characterFile"));
			Assert.Equal(new[] { 50, 50 }, player.data.worldPosition);
		});
	}

	[Fact]
	public void BiomesFollowHeightTemperatureAndMoisture()
	{
		// Each case gives height, temperature, moisture and the expected biome. The rows at
		// temperature 0.3 and 0.5 vary moisture alone to pin the borders between biomes.
		var cases = new[] {
			(0f, .9f, .9f, "ocean"), (.8f, .5f, .5f, "mountain"), (.9f, .2f, .5f, "snow"),
			(.5f, .2f, .6f, "taiga"), (.5f, .2f, .5f, "tundra"),
			(.5f, .3f, .2f, "tundra"), (.5f, .3f, .3f, "shrubland"), (.5f, .3f, .7f, "taiga"),
			(.5f, .5f, .2f, "savannah"), (.5f, .5f, .25f, "grass"), (.5f, .5f, .6f, "forest"), (.5f, .5f, .8f, "swamp"),
		};
		foreach (var c in cases) {
			Assert.Equal(c.Item4, Overworld.GetBiome(c.Item1, c.Item2, c.Item3));
		}
	}
}
