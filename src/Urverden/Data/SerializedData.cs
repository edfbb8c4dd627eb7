using System.Collections.Generic;
using SerializedData;

using UnityEngine;

namespace Urverden.Data {
/// <summary>
/// Serialized record of one site on the world map.
/// </summary>
public class SiteData : BaseData {
	// site id
	public uint id;

	// site name
	public string name;

	// position on the world map
	public int[] position;

	/// <summary>
	/// Read by OverworldController, which loads a scene only for "dungeon" or "village".
	/// </summary>
	public string siteType;
	
	// dungeon
	public DungeonData dungeon;
}

/// <summary>
/// Height map stored as a flat row-major integer array, because the serializer cannot take a 2D
/// array.
/// </summary>
public class MapData : BaseData {
	public int width;
	public int height;
	
	public int[] heightPixels;
	
	/// <summary>
	/// Unpacks row-major: pixel i lands at x = i % width, y = i / width. heightPixels needs at
	/// least width*height entries.
	/// </summary>
	public float[,] LoadMap() {
		int w = width;
		int h = height;
		
		float[,] map = new float[w,h];
		
		int i=0;
		for(int y=0; y<h; y++) {
			for(int x=0; x<w; x++) {
				map[x,y] = ConvertFakeFloat(heightPixels[i]);
				i++;
			}
		}
		
		return map;
	}
	
	public int[] StoreMap(Texture2D texture) {
		Color[] pix = texture.GetPixels();
		int[] data = new int[pix.Length];
		
		for(int i=0;i<data.Length;i++) {
			// Keeps the red channel only, as a whole percent; 0.456 becomes 45, so precision is
			// lost below 0.01.
			data[i] = (int) (pix[i].r*100);
		}
		return data;
	}
}

public class WorldData : BaseData {
	// generate the world with this number
	public int seed;
	
	// the time in world
	public long time;
}

public class ContinentData : BaseData {
	public int seed;
	
	public long time;
	public List<string> siteFiles;

	// load the height map, then build everything else
	public string heightMapFile;
	
	public string temperatureMapFile;
	
	public string moistureMapFile;

}

public class PlayerData : BaseData {
	
	public int skillPoints;
	public string[] skillTrees;
}

/// <summary>
/// Serialized state of one character, as saved and loaded by OverworldController.
/// </summary>
public class CharacterData : BaseData {
	
	// max and default size of arrays for inventory and equipment

	public int gender = 1;

	public string name;
	public bool dead;
	public int[] worldPosition;

	public Dictionary<string, int> stats;
	public string[] skillTrees;

	/// <summary>
	/// Fixed default sizes: three equipped entries and four slots.
	/// </summary>
	public string[] equipped = new string[3];
	public string[] slots = new string[4];
	public Dictionary<string, string> inventory;

	public long time;

    /// <summary>
    /// Same path pattern that OverworldController.OnSaveGame builds.
    /// </summary>
    public string filename
    {
        get { return string.Format("../Save/character_{0}.json", name); }
    }
}

// store random textures for naked people
public class BlazonData : BaseData {
	public string maskFile;
	public string[] textureFiles;
}

public class DungeonData : BaseData {
	
	// world grid id
	public uint siteId;
	
	public string name;
	
	// this is the current floor that the character is standing on
	public int currentFloor=1;
	public int lastFloor;
	
	public List<FloorData> floors;
}

public class FloorData : BaseData {
	
	public List<RoomData> rooms;
	
}

public class RoomData : BaseData {
	// room prefab name
	public string roomTypeName;
	
	// in grid coordinates
	public int[] position;
	
	// in eights of degrees, 0=N,4=W,8=S,12=E
	public int yRotation = 0;
	
	public int sideRoomRot;
}

}
