/*
 * Holds dungeon and player setup for a session and exposes the most recently awakened instance
 * through a static accessor; LoadCurrentDungeon reads the dungeon data from dungeonFile.
 */
using UnityEngine;
using Urverden.Data;
using SerializedData;

public class GameSettings : MonoBehaviour {
		
	public string dungeonFile;
	public string dungeonType = "dungeon";
	public int dungeonLevel = 1;
	
	public bool singlePlayer;
	public bool musicDisabled;
	public bool[] activePlayers = new bool[4];
	public Color[] playerColors = new Color[4];
	public string[] playerWeaponNames = new string[5];
	
	static GameSettings singleton;
	
	public void Awake() {
		
		singleton = this;
		
		
	}
	
	public static GameSettings GetSingleton() {
		return singleton;
	}
	
	public int totalActivePlayers {
		get {
			int count = 0;
			// Only the first four player flags are counted; for example, true, false, true, false
			// gives 2.
			for (int i=0; i <= 3; i++) {
				if (activePlayers[i])
					count ++;
			}
			return count;
		}
	}
	
	void Start () {
	}
	
	public DungeonData LoadCurrentDungeon() {
		
		DungeonData data = BaseData.LoadFromFile<DungeonData>(dungeonFile);
		
		return data;
	}
}
