using System;
using UnityEngine;
using Urverden.Data;
using SerializedData;

/**
 * Turns parsed dungeon data into a rendered dungeon for the current level.
 * This also loads the current settings/config and dungeon files.
 */

[AddComponentMenu("DudeWorld/Dungeons/Dungeon Renderer")]
public class DungeonRenderer : MonoBehaviour {
	
	/** GUIText to show the name of the dungeon */
	public GUIText dungeonText;
	
	/** GUIText to show the dungeon depth */
	public GUIText depthText;
	
	/** Director */
	private Director director;
	
	/**	Singleton settings object */
	private GameSettings settings;
	
	/** The name of the current dungeon, if procedurally generated */
	private string dungeonName;
	
	/** Data for the current dungeon, if one was loaded */
	public DungeonData data;
	
	/** Re-generate the rooms in the current scene and re-populate enemies and stuff.
	 */
	public void Render() {
		
		director = GetComponent(typeof(Director)) as Director;
		settings = GameSettings.GetSingleton();
		
		GameObject startChunk = GameObject.Find("StartChunk");
		dungeonText = GameObject.Find("DungeonText").guiText;
		depthText = GameObject.Find("DepthText").guiText;
		
		FloorData floorData;

		Generator_dungeon gen = GetComponent(typeof(Generator_dungeon)) as Generator_dungeon;
		
		// Loaded dungeon
		if(!string.IsNullOrEmpty(settings.dungeonFile) && data == null) {
			Debug.Log("Loading data from " + PlayerPrefs.GetString("siteFile"));
			SiteData d = SerializedData.BaseData.LoadFromFile<SiteData>(settings.dungeonFile);
			data = d.dungeon;
			// Floors are numbered from 1, so level N is stored at index N-1.
			floorData = data.floors[director.dungeonLevel - 1];
			dungeonName = data.name;
		}
			
		// Floors the data already has are reused; deeper floors are generated and then added to
		// the data.
		if(data != null && director.dungeonLevel <= data.lastFloor) {
				floorData = data.floors[director.dungeonLevel - 1];
				dungeonName = data.name;
				data.currentFloor = director.dungeonLevel;
		// New dungeon
		} else {
			
			
			// Regular procedural dungeon
				UnityEngine.Debug.Log("Generating dungeon level...");
				int savedBigRooms = gen.bigRooms;
				// Shallow levels get fewer big rooms, e.g. level 1 has 2 fewer; the original count
				// is restored after generation.
				gen.bigRooms -= Mathf.Max(0, 3 - director.dungeonLevel);
				// Example: 4 big rooms at level 5 give 20 main rooms, and below level 3 the
				// multiplier stays at 3.
				gen.mainRooms = gen.bigRooms * Mathf.Max(3, director.dungeonLevel);
				floorData = gen.GenerateFloor(director.dungeonLevel);
				
				if(string.IsNullOrEmpty(dungeonName)) {
					dungeonName = Generator_dungeon.createName();
				}
				
				if(data != null && director.dungeonLevel > data.lastFloor) {
					data.floors.Add(floorData);
				}
				
				gen.bigRooms = savedBigRooms;
				
		}
				

		// look at dungeon name to pick tileset
		string tileset = "lava";
		
		string[] dusty = new string[] { "Dusty", "Mystery", "Ruins", "Temple", "Shrine", "Bronze", "Iron", "Mystic", "Enigmatic" };
		string[] swampy = new string[] { "Murky", "Misty", "Gloomy", "Gloom", "Shadowy", "Dark", "Darkened", "Catacombs", "Shadows", "Ghastly" };
		string[] watery = new string[] { "Subterranean", "Cave", "Caves", "Grotto", "Cavern", "Endless", "Gargantuan", "Unfathomable", "Unending", "Eternal", "Myth", "Mirth" };
		string[] fleshy = new string[] { "Fetid", "Festering", "Rotting", "Lurid", "Cursed", "Tainted", "Defiled",
			"Corrupted", "Unhallowed", "Mindbending", "Mindcrushing", "Nightmar", "Deranged", "Bile" };
		string[] firey = new string[] { "Fire", "Firey", "Flaming", "Flames", "Brimstone", "Molten", "Infernal",
			"Volcanic", "Searing" };
		
		if(containsWords(dungeonName, dusty)) {
			tileset = "dusty";
		}
		if(containsWords(dungeonName, swampy)) {
			tileset = "swamp";
		}
		if(containsWords(dungeonName, watery)) {
			tileset = "water";
		}
		if(containsWords(dungeonName, fleshy)) {
			tileset = "tentacles";
		}
		if(containsWords(dungeonName, firey)) {
			tileset = "lava";
		}
		
		
		gen.emptyChunkPrefab = Resources.Load("Chunks/empty_" + tileset) as GameObject;
		
		gen.RenderFloor(floorData.rooms, director.dungeonLevel);
		
		
		dungeonText.text = dungeonName;
		
		Localization.SetFont(depthText.gameObject);
		
		depthText.text = String.Format("{0}: {1}",
				Localization.Get("depth"),
				director.dungeonLevel);
		
		// Only the first level outside arcade mode gets the side room and the tutorial portal
		// placed behind the start.
		if(director.dungeonLevel == 1 && !director.arcade) {
			startChunk.BroadcastMessage("OnAddSideRoom", 180);
			Vector3 back = startChunk.transform.forward * -15;
			UnityEngine.Object t = Resources.Load("Chunks/chunk_portal_tutorial_empty");
			UnityEngine.Object.Instantiate(t, startChunk.transform.position + back, Quaternion.identity);
			
		}
	}
	
	bool containsWords(string dungeonName, string[] words) {
		foreach(string w in words) {
			// The match is case-sensitive and also matches inside longer words.
			if(dungeonName.Contains(w)) {
				return true;
			}
		}
		
		return false;
	}
}
