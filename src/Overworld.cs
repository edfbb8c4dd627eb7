/*
 * Shows the continent as chunks that appear around a focus point as it moves. StartUp waits until
 * ContinentGenerator has built its grids. It copies the height grid and places any saved sites,
 * then marks every cell as undiscovered. Update turns the focus position into a grid cell. Each
 * time that cell changes, it starts drawGrid, which creates one chunk per undiscovered land cell
 * near the focus. Each chunk gets its height from the grid and its material from GetBiome. The
 * "Coin" button saves the world and records its path, so the next ContinentGenerator Start loads
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Urverden.Data;
using SerializedData;

public class Overworld : MonoBehaviour
{
	public ContinentGenerator continentGen;
	public DayNightCycle daynight;

	public Transform scenery;
	public Transform focus;
	public GameObject chunkPrefab;
	public GameObject villagePrefab;
	public GameObject dungeonPrefab;
    
	//we dynamically generate chunks as the player moves around
	//to do this we need to determine if the square is valid
	//and how to "make" the right chunk
	public List<GameObject> sites = new List<GameObject>();

	//map types to materials
	public Dictionary<string,Material> blockTypeMaterialMap;
	

	public int numVillages;

	public float maxElevation = 10.0f;
	public float chunksPerFrame = 60.0f;

	/// <summary>
	/// Side length, in cells, of the square that drawGrid covers around the focus.
	/// </summary>
	public int focusRadius = 32;

	private bool heightmapLoaded = false;
	private Vector3 currentPos = Vector3.zero;
	private float focusRadiusToCameraDistanceRatio = 2.0f;
	private Vector2 worldSize;

	public float[,] grid;
	public bool[,] discovered;

	//the heightmap representation
	public Texture2D mapTexture;


	// Use this for initialization
	void Start ()
	{

		// Every biome GetBiome can return is listed, so the material lookup in drawGrid finds a
		// key.
		string[] mappingList = new string[] {"grass","forest","jungle","desert","mountain","snow","shrubland","savannah","tundra","taiga","swamp"};
		blockTypeMaterialMap = new Dictionary<string, Material>();
		foreach(string s in mappingList)
		{
			blockTypeMaterialMap[s] = Resources.Load("BlockMaterials/block_" + s) as Material;
		}
	
		StartCoroutine("StartUp");
	}

	IEnumerator StartUp()
	{
		

		// Waiting moves the rest to a later frame, after the generator's Start has filled its
		// grids.
		yield return new WaitForSeconds(0.001f);

		grid = continentGen.grid;

		//if we loaded a world file, place the sites
		if(continentGen.data.siteFiles != null)
		{
			// Only sites listed in the data's siteFiles are placed here.
			placeSites(continentGen.data.siteFiles);
		}

		mapTexture = continentGen.DrawGridOnTexture(grid);

		worldSize = new Vector2(grid.GetLength(0),grid.GetLength(1));

		// Tracks which cells already have a chunk, so none is created twice.
		discovered = new bool[grid.GetLength(0), grid.GetLength(1)];

		for (int i = 0; i < discovered.GetLength(0); i++) {
			for(int j=0;j < discovered.GetLength(1); j++)
			{
				discovered[i,j] = false;
			}
		}

		heightmapLoaded = true;
	}


	// Update is called once per frame
	void Update ()
	{
		if(!heightmapLoaded)
			return;		
		
		// Moves the focus into scenery's local space, where one cell is one unit. Flooring then
		// gives the cell it stands on.
		Vector3 spot = scenery.InverseTransformPoint(focus.position);
		spot.x = Mathf.Floor(spot.x);
		spot.y = 0;
		spot.z = Mathf.Floor(spot.z);
		
		//if the focus point moves to a new square, redraw some land
		if(spot != currentPos)
		{
			// The args array carries the center x, the center z, then the square's width and
			// height.
			StartCoroutine("drawGrid",new int[]{(int)spot.x,(int)spot.z,focusRadius,focusRadius});
			currentPos = spot;
		}
		
		if(Input.GetButtonDown("Coin"))
		{
			// The folder name uses the same seed that SaveToFile writes under.
			var worldfile = "/world_" + Random.seed.ToString() + "/world.json";
			continentGen.SaveToFile(worldfile);

			PlayerPrefs.SetString("worldFile",worldfile);
		}
	}
	
	public TileType[,] generateMap(int sizex, int sizez)
	{
		TileType[,] map = new TileType[sizex,sizez];
		for(int i=0;i < map.GetLength(0);i++)
		{
			for(int j = 0; j < map.GetLength(1);j++)
			{
				map[i,j] = TileType.Grass;
			}
		}
		return map;
	}
	
	private IEnumerator drawGrid(int[] args)
	{
		if(grid == null)
			yield return null;

		int centerx = args[0];
		int centery = args[1];

		var sizex = args[2];
		var sizey = args[3];
		
		Vector3 pos;
		
		// With size 32 and center 40, x runs from 24 to 55.
		for(int y=(centery-sizey/2);y < (centery+sizey/2); y++)
		{
			for(int x=(centerx-sizex/2);x < (centerx+sizex/2); x++)
			{
				if(x < 0 || y  < 0 || x >= grid.GetLength(0) || y >= grid.GetLength(1))
					continue;


				// Cells at 0.05 or below count as sea and get no chunk.
				if(!discovered[x,y] && grid[x,y] > 0.05f)
				{
					discovered[x,y] = true;

					// The grid's y becomes z, and height is scaled by maxElevation: 0.5 gives 5.
					pos = new Vector3(x ,grid[x, y]*maxElevation,y);
					var chunk = Instantiate(chunkPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					chunk.transform.parent = scenery;
					chunk.transform.localPosition = pos;

					string blockType = GetBiome(grid[x,y],continentGen.temperatureGrid[x,y],continentGen.moistureGrid[x,y]);

					chunk.renderer.material = blockTypeMaterialMap[blockType];
				}
			}
			// Pauses after each row, 1/60 s with the default rate, so the chunks appear over
			// several frames.
			yield return new WaitForSeconds(1.0f/chunksPerFrame);
		}
	}

	private GameObject placeSite(SiteData s)
	{
		GameObject site;
		GameObject prefab = villagePrefab;
		// Any type other than "dungeon" uses the village prefab.
		if(s.siteType == "dungeon")
		{
			prefab = dungeonPrefab;
		}
		else if(s.siteType == "village")
		{
			prefab = villagePrefab;
		}
		
		site = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		// The prefab must handle SetData, and it needs a TextMesh child for the label set below.
		site.SendMessage("SetData",s);
		site.name = s.name;
		site.transform.parent = scenery;
		Vector3 pos = BaseData.ConvertFakeVector2(s.position);
		// position[0] and position[1] index the grid as x and y; y is placed in local z. One unit
		// is added so the site sits above its chunk.
		pos.y = grid[s.position[0],s.position[1]];
		pos.y *= maxElevation;
		pos.y += 1;
		site.transform.localPosition = pos;
		
		//set text on the site
		var tm = site.transform.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
		tm.text = site.name;


		return site;
	}

	private void placeSites(List<string> siteFiles)
	{
		foreach(var f in siteFiles)
		{
			var s = BaseData.LoadFromFile<SiteData>(f);

			var site = placeSite(s);
			// The site is also told the file it came from.
			site.SendMessage("SetFilename",f);
			sites.Add(site);
		}
	}

	//biomes are derived from eleveation, temp, and moisture
	//unless the elevation is really low.  then it's ocean...doh
	public static string GetBiome(float elevation, float temperature, float moisture)
	{
		string blockType = "grass";
		
		// Elevation at or below 0 is ocean, whatever the temperature.
		if(elevation <= 0)
			return "ocean";

		if(elevation >= 0.8f)
		{
			blockType = "mountain";
			//snow caps if it's cold and high enough...
			if(temperature < 0.25f)
			{
				blockType = "snow";
			}
			
			return blockType;
		}

		//temperature rules
		if(temperature < 0.25f)
		{
			if(moisture > 0.5f)
				blockType = "taiga";
			
			if(moisture <= 0.5f)
				blockType = "tundra";
		}
		
		//in the temperate and warm region
		if(temperature >= 0.25f)
		{
			// Cells of temperature 0.5 or more also pass this block, and the warm block below
			// overrides it. At temperature 0.6 and moisture 0.55, this gives shrubland, then
			// grass, then forest.
			if(moisture < 0.3f)
				blockType = "tundra";
			
			if(moisture >= 0.3f)
				blockType = "shrubland";
			
			if(moisture > 0.6f)
				blockType = "taiga";
		}
		
		//in the warm region
		if(temperature >= 0.5f)
		{
			if(moisture < 0.25f)
				blockType = "savannah";
			
			if(moisture >= 0.25f)
				blockType = "grass";
			
			if(moisture > 0.5f)
				blockType = "forest";
			
			if(moisture > 0.75f)
				blockType = "swamp";
		}

		return blockType;
	}
}
