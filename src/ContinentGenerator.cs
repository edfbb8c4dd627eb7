/*
 * Builds a continent, either by generating it or by loading it from files, and keeps its height,
 * temperature and moisture grids plus the sites placed on it. Start picks the path. Generation
 * makes the heights first (generate, applySeaLevel, Normalize), then temperature from those
 * heights, then moisture, then sites chosen from the final height grid. Each grid is then drawn as
 * a grayscale texture. LoadWorld goes the other way, reading the grids back from saved textures.
 * SaveToFile writes the site files, the continent data and the three textures under a folder named
 * after the current random seed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using Urverden.Data;
using SerializedData;

public class ContinentGenerator : MonoBehaviour
{
	/// <summary>
	/// Used by createDungeon to build every floor, so it must be assigned whenever a generated site
	/// turns out to be a dungeon.
	/// </summary>
	public Generator_dungeon dungeonGen;
	/// <summary>
	/// If this is still empty at Start, the "worldFile" PlayerPrefs key is tried. Any non-empty
	/// value makes Start load that world instead of generating one.
	/// </summary>
	public string worldfile = string.Empty;
	/// <summary>
	/// A test on one cell height; generateValidSpots keeps the cells for which it returns true.
	/// </summary>
	public delegate bool SpotFitness(float height);

	// map dimensions
	public int width = 64;
	public int height = 64;

	//the height to stop generating flatland (below this is sea level)
	public float seaLevel = 0.2f;

	//how many villages on the map
	public int numSites = 20;

	//should the debug images/textures be loaded?
	public bool debug;

	public Texture2D texture;
	/// <summary>
	/// Heights indexed [x, y], rescaled to 0..1 by Start's generation steps, with sea cells at the
	/// lowest value.
	/// </summary>
	public float[,] grid;
	public float[,] temperatureGrid;
	public float[,] moistureGrid;
	/// <summary>
	/// Filled by generateSites or by LoadWorld, and read by SaveToFile, which saves each entry to
	/// its own file.
	/// </summary>
	public List<SiteData> sites;
	public List<DungeonData> dungeons;
	public ContinentData data;

	//experimental: overlay biome data on the terrain
	public Texture2D terrainTex;
	private Texture2D tempTex;
	private Texture2D moistTex;



	// Use this for initialization
	void Start()
	{
		// A value set in the inspector wins over the saved PlayerPrefs entry.
		if (string.IsNullOrEmpty(worldfile))
		{
			worldfile = PlayerPrefs.GetString("worldFile");
		}

		if (string.IsNullOrEmpty(worldfile))
		{
			data = new ContinentData();
			// Only the tick count of this fixed in-game start moment is kept, in data.time.
			DateTime time = new DateTime(700, 5, 1, 10, 0, 0);
			data.time = time.Ticks;

			// The int overload of Random.Range excludes its upper bound, so this always asks for 2
			// inland seas.
			grid = generate(width, height, seaLevel, UnityEngine.Random.Range(2, 3));

			//set sea level and rescale
			grid = applySeaLevel(grid, seaLevel, 12);
			// applySeaLevel leaves heights in steps of 1/12 below 1; rescaling makes the lowest
			// cell 0 and the highest 1.
			grid = Normalize(grid);

			// Temperature reads the heights, so it has to follow the sea-level and rescaling
			// steps.
			temperatureGrid = generateTemperature(grid, width, height, 0.5f, 0.4f, 1.0f);
			temperatureGrid = Normalize(temperatureGrid);

			moistureGrid = generateMoisture(width, height);

			{
				// generateSites reads the field grid through generateValidSpots, so grid must hold
				// its final heights before this call.
				sites = generateSites(this.numSites);
			}


			// turn this into a map of the continent (heightmap basically)
			texture = new Texture2D(width, height, TextureFormat.RGB24, false);
			texture.filterMode = FilterMode.Point;
			// These grayscale textures are what SaveToFile writes and what LoadWorld later turns
			// back into grids.
			texture = DrawGridOnTexture(grid);
			tempTex = DrawGridOnTexture(temperatureGrid);
			moistTex = DrawGridOnTexture(moistureGrid);

			// The biome map needs all three grids, so it comes last.
			terrainTex = DrawTerrainOnTexture();

		}
		//world file specified...load from file
		else
		{
			LoadWorld(worldfile);
		}

		if (debug)
		{
			// Debug display needs a renderer on this object and children named "temperature" and
			// "moisture".
			renderer.material.mainTexture = texture;
			transform.Find("temperature").renderer.material.mainTexture = tempTex;
			transform.Find("moisture").renderer.material.mainTexture = moistTex;	
		}
	}

	public void LoadWorld(string fileName)
	{
		data = BaseData.LoadFromFile<ContinentData>(fileName);
		// Each listed site file is loaded in order, so site order follows data.siteFiles.
		sites = data.siteFiles.Select(f => BaseData.LoadFromFile<SiteData>(f)).ToList();
		texture = BaseData.LoadTextureFromFile(data.heightMapFile);
		tempTex = BaseData.LoadTextureFromFile(data.temperatureMapFile);
		moistTex = BaseData.LoadTextureFromFile(data.moistureMapFile);

		// The map size comes from the height texture. The temperature and moisture textures must
		// be at least this size, because DrawTerrainOnTexture indexes them with grid's bounds.
		width = texture.width;
		height = texture.height;

		// The pixels were written as equal RGB values, and grayscale weights add up to 1, so each
		// cell reads back its saved value up to 8-bit rounding.
		grid = ReadGridFromTexture(texture);
		temperatureGrid = ReadGridFromTexture(tempTex);
		moistureGrid = ReadGridFromTexture(moistTex);
		
		terrainTex = DrawTerrainOnTexture();
	}
	
	public void SaveToFile(string filename)
	{
		// The world's time is kept from the data that Start made or loaded.
		data = data ?? new ContinentData();
		// The same seed value names the output folder below; no random call happens in between, so
		// the two agree.
		data.seed = UnityEngine.Random.seed;
		MapData map = new MapData();
		map.width = this.width;
		map.height = this.height;

		MapData tempMap = new MapData();
		tempMap.width = this.width;
		tempMap.height = this.height;

		MapData moistMap = new MapData();
		moistMap.width = this.width;
		moistMap.height = this.height;

		List<string> siteFiles = new List<string>();

		foreach(var s in sites)
		{
			// For example, seed 42 and site id 3 give "./world_42/Sites/site_3.json".
			var f =  string.Format("./world_{0}/Sites/site_{1}.json",UnityEngine.Random.seed,s.id);
			siteFiles.Add(f);
			s.SaveToFile(f);
		}
		var path = "./world_{0}/{1}";
		data.heightMapFile = string.Format(path,UnityEngine.Random.seed,"heightMap.png");
		data.temperatureMapFile = string.Format(path,UnityEngine.Random.seed,"tempMap.png");
		data.moistureMapFile = string.Format(path,UnityEngine.Random.seed,"moistMap.png");
		data.siteFiles = siteFiles;

		// The continent file holds only paths to the maps. The textures are written to those paths
		// right after.
		data.SaveToFile(filename);

		BaseData.SaveTextureToFile(this.texture,data.heightMapFile);
		BaseData.SaveTextureToFile(this.tempTex,data.temperatureMapFile);
		BaseData.SaveTextureToFile(this.moistTex,data.moistureMapFile);

	}

	/// <summary>
	/// The texture takes the field width and height while the loops follow the grid's own bounds,
	/// so the grid must fit inside width by height.
	/// </summary>
	public Texture2D DrawGridOnTexture(float[,] grid)
	{
		Texture2D tex = new Texture2D(width,height, TextureFormat.RGB24, false);
		tex.filterMode = FilterMode.Point;
		
		Color col;
		for(int y=0;y < grid.GetLength(1);y++)
		{
			for(int x=0; x < grid.GetLength(0);x++)
			{
				// Values above 1 are clamped to white. Each value goes into all three channels,
				// giving a gray pixel.
				float h = Mathf.Min(grid[x,y],1.0f);
				col = new Color(h,h,h,h);
				tex.SetPixel(x,y,col);
			}
		}
		
		tex.Apply();
		
		return tex;
	}

	/// <summary>
	/// Every biome name that Overworld.GetBiome can return has a color here. A name missing from
	/// the map would make the lookup throw.
	/// </summary>
	public Texture2D DrawTerrainOnTexture()
	{
		Texture2D tex = new Texture2D(width,height, TextureFormat.RGB24, false);
		tex.filterMode = FilterMode.Point;

		Dictionary<string,Color> blockTypeColorMap = new Dictionary<string,Color>();
		blockTypeColorMap.Add("grass",new Color(0.1f,0.9f,0.1f,1));
		blockTypeColorMap.Add("ocean",new Color(0.1f,0.1f,0.5f,1));
		blockTypeColorMap.Add("snow",new Color(0.1f,0.1f,0.1f,1));
		blockTypeColorMap.Add("mountain",new Color(0.5f,0.5f,0.5f,1));
		blockTypeColorMap.Add("taiga",new Color(0.2f,0.8f,0.6f,1));
		blockTypeColorMap.Add("tundra",new Color(0.1f,0.3f,0.1f,1));
		blockTypeColorMap.Add("shrubland",new Color(0.3f,0.8f,0.1f,1));
		blockTypeColorMap.Add("savannah",new Color(0.5f,0.8f,0.1f,1));
		blockTypeColorMap.Add("forest",new Color(0.1f,0.8f,0.2f,1));
		blockTypeColorMap.Add("swamp",new Color(0.0f,0.6f,0.0f,1));

		for(int y=0;y < grid.GetLength(1);y++)
		{
			for(int x=0; x < grid.GetLength(0);x++)
			{
				string biome = Overworld.GetBiome(grid[x,y],temperatureGrid[x,y],moistureGrid[x,y]);
				Color col = blockTypeColorMap[biome];
				tex.SetPixel(x,y,col);
			}
		}
		
		tex.Apply();
		
		return tex;
	}

	//convert a texture into a grid
	public float[,] ReadGridFromTexture(Texture2D tex)
	{
		// The grid takes the texture's size, so a loaded map can differ from the inspector's width
		// and height.
		float[,] grid = new float[tex.width,tex.height];

		for(int y=0; y < grid.GetLength(1); y++)
		{
			for(int x=0;x < grid.GetLength(0); x++)
			{
				Color col = tex.GetPixel(x,y);
				grid[x,y] = col.grayscale;
			}
		}

		return grid;
	}
	
	/// <summary>
	/// Builds the height map from the distance to random lines. Cells far from every line become
	/// high land and cells near them become sea. The result is faded to zero at the borders and
	/// multiplied by fractal noise. innerSeas sets how many lines start inside the map; seaLevel is
	/// not read here.
	/// </summary>
	private float[,] generate(int sizex, int sizey, float seaLevel, int innerSeas)
	{
		float[,] map = new float[sizex, sizey];
		
		int i;
		
		float scaleMag = 3f,
		H = 0.6f,
		octaves = 5f,
		offset = 0f,
		riftHeight = 10.0f;

		var fractalNoise = new FractalNoise(H, scaleMag, octaves, new Perlin());
		var rmapData = new RMDMap(width,height,false);
		
		var points = new List<Vector2>();

		var numMediterraneanSeas = innerSeas;
		// Between 12 and 19 edge lines, because the int Range excludes 20.
		var randomLinesToDrawNorthAndSouth = UnityEngine.Random.Range(12, 20);
		
		var randomLinePointCountRange = new[] { 5, 10 };
		// For a 64-wide map, each segment is 3.2 to 6.4 cells long.
		var randomLinePixelDisplacementRange = new[] { sizex*0.05f, sizex*0.10f };

		//draw lines across the north and south sides
		for (i = 0; i < randomLinesToDrawNorthAndSouth; i++)
		{
			Vector2 origin;
			// Integer division splits the lines. For 15 lines, the first 7 start on the left or
			// right edge and the other 8 on the top or bottom edge.
			if (i < (randomLinesToDrawNorthAndSouth / 2))
			{
				var origin_x = 0.0f;
				if (UnityEngine.Random.value < 0.5f) origin_x = sizex;
				
				origin = new Vector2(origin_x, UnityEngine.Random.value * sizey );
			}
			else
			{
				var origin_y = 0.0f;
				if (UnityEngine.Random.value < 0.5f) origin_y = sizey;
				
				origin = new Vector2(UnityEngine.Random.value * sizex , origin_y);
			}
			
			Vector2[] line = DrawRandomLine(origin,UnityEngine.Random.Range(randomLinePointCountRange[0],randomLinePointCountRange[1]),
			                                randomLinePixelDisplacementRange[0], randomLinePixelDisplacementRange[1]);
			
			points.AddRange(line); 
		}
		
		//draw lines for inland seas
		for (i = 0; i < numMediterraneanSeas; i++)
		{
			// Inland lines start in the middle 60% of each axis, so their seas form inside the
			// land rather than cutting in from the coast.
			Vector2 origin = new Vector2((UnityEngine.Random.value * 0.6f + 0.2f) * sizex, (UnityEngine.Random.value * 0.6f + 0.2f) * sizey);
			Vector2[] line = DrawRandomLine(origin,UnityEngine.Random.Range(randomLinePointCountRange[0],randomLinePointCountRange[1]),
		                                randomLinePixelDisplacementRange[0], randomLinePixelDisplacementRange[1]);
			
			points.AddRange(line); 
			
		}
		
		
		
		if (debug) {
			//print a map of the lines to a test texture
			Texture2D linetex = new Texture2D (width, height, TextureFormat.RGB24, false);
			linetex.filterMode = FilterMode.Point;
			linetex.SetPixels (new Color[width * height]);
		
		
			foreach (var p in points) {
				linetex.SetPixel ((int)p.x, (int)p.y, Color.white);
			}
			
			linetex.Apply ();
			
			transform.Find ("lines").renderer.material.mainTexture = linetex;
		}
		// scan pixels, find distance from each pixel to nearest line
		float min = float.PositiveInfinity;
		float max = -1.0f;
		
		// Each cell stores the distance to its nearest line point. This costs cells times points:
		// at most 21 lines of up to 10 points each.
		for (int y = 0; y < sizey; y++) {
			for (int x = 0; x < sizex; x++) {
			
				float minDist = float.PositiveInfinity;
				foreach (var p in points) {
				
					var dist = Vector2.Distance (new Vector2 (x, y), p);
					
					if (dist < minDist)
						minDist = dist;
				}
			
				map [x, y] = minDist;
			
			
				if (minDist > max) {
					max = minDist;
				} else if (minDist < min) {
					min = minDist;
				}
			}
		}
		
		// Rescales the distances to 0..1 before the border fade, so the fade factors act on a
		// known range.
		map = Normalize (map);

		// The fade band is 10% of each dimension: 6.4 cells on a 64-cell map.
		var bsize = sizex*0.1f;
		var rsize = sizex-bsize;
		var bwidth = sizey*0.1f;
		var lwidth = sizey-bwidth;

		// blend region
		for (int x = 0; x < sizex; x++) {
			for (int y = 0; y < sizey; y++) {

				//left side
				if(x <= bsize)
				{
					// On a 64-wide map, x = 3 keeps 3 / 6.4 ≈ 0.47 of its value and x = 0 becomes
					// 0. Corner cells get two factors, so they fade faster.
					map[x,y] *= (x/bsize);
				}

				//right side
				if(x >= rsize)
				{
					map[x,y] *= ((sizex-x)/bsize);
				}

				//top
				if(y <= bwidth)
				{
					map[x,y] *= (y/bwidth);
				}

				//bottom
				if(y >= lwidth)
				{
					map[x,y] *= ((sizey-y)/bwidth);
				}
			}
		}
		
		if (debug) {
			transform.Find ("worley").renderer.material.mainTexture = DrawGridOnTexture (map);
		}
		float[,] result = new float[sizex, sizey];
		PerlinNoise perlin = new PerlinNoise (UnityEngine.Random.seed);
		//layer worley up with fractal noise
		for (int y = 0; y < sizey; y++) {
			for (int x = 0; x < sizex; x++) {
			
				float dx = (float)x / sizex;
				float dy = (float)y / sizey;

				// Noise coordinates run from 0 to 10 across the map. The +0.6 shifts the noise
				// upward before it is multiplied into the distance map.
				result[x,y] = fractalNoise.HybridMultifractal(dx*riftHeight, dy*riftHeight, offset)+0.6f;
				
			}
		}
		
		//generate a heightmap for the region
		Vector3[] mapData = rmapData.generateMap();
		
		
		float[,] heightMap = Utils.Gridify(mapData);

		heightMap = Normalize(heightMap);

		// final pass
		if (debug) {
			transform.Find ("fbm").renderer.material.mainTexture = DrawGridOnTexture (result);
		}
		
		// Multiplying keeps the faded borders at zero while the noise breaks up the smooth
		// distance field. The final rescale returns 0..1.
		map = Multiply (map, result);
		map = Normalize (map);

		return map;
	}

	/// <summary>
	/// Works in place on the array passed in and also returns it. Below seaLevel a cell becomes 0.
	/// Above it, the excess is rounded up to a multiple of 1/elevations.
	/// </summary>
	private float[,] applySeaLevel(float[,] grid, float seaLevel,float elevations)
	{
		int width = grid.GetLength(0);
		int height = grid.GetLength(1);

		//apply the seaLevel and increase the land masses
		for(int y=0;y < height; y++)
		{
			for(int x=0; x < width; x++)
			{
				if(grid[x,y] < seaLevel)
				{
					//below sea level...flatland :(
					grid[x,y]  = 0;
				}
				else
				{
					//above sea level, return the difference
					grid[x,y] -= seaLevel;
					// With seaLevel 0.2 and 12 elevations, h = 0.5 leaves 0.3; 0.3 × 12 = 3.6,
					// which rounds up to 4, so the height becomes 4/12 ≈ 0.333.
					grid[x,y] = Mathf.Ceil(grid[x,y]*elevations)/elevations;
				}
			}
		}

		return grid;
	}

	private float[,] generateTemperature(float[,] heightMap, int sizex, int sizey, float equatorOffset, float highAltitude, float maxTemp)
	{
		float[,] temperatureMap = new float[sizex, sizey];

		var variationLevel = 0.3f;
		var variationScale = 16f;
		var temperatureScale = 9f;
		
		// Passes 9 as the octave count and 16 as the coordinate scale of generateFBM.
		var fbm = generateFBM (sizex, sizey,temperatureScale,variationScale);

		// The temperature falls off linearly from y = 0 (warm) to the top (cold).
		for (int y = sizey-1; y >= 0; y--) {
			// Row 0 gets 1.0. On a 64-row map, row 63 gets 1/64 ≈ 0.016. maxTemp caps the warm
			// end.
			float temp = 1.0f-((float)y / sizey);
			temp = Mathf.Min(temp, maxTemp);

			for (int x = 0; x < sizex; x++) {
				
				temperatureMap [x, y] = temp;
				
				// Only the height above highAltitude is subtracted: a cell of height 0.7 with
				// highAltitude 0.4 loses 0.3.
				if (heightMap [x, y] >= highAltitude) 
					temperatureMap [x, y] -= heightMap [x, y]-highAltitude; // is at high altitude, decrease temperature accordingly
				
				temperatureMap[x, y] += fbm[x,y]*variationLevel;
			}
		}
		return Normalize(temperatureMap);
	}

	/// <summary>
	/// Samples hybrid multifractal noise over coordinates 0..scale on both axes and adds 0.5. The
	/// values are not rescaled here.
	/// </summary>
	private float[,] generateFBM(int sizex, int sizey, float octaves, float scale)
	{
		float scaleMag = 2.0f;
		float H = 0.8f;
		float offset = 0f;

		var fractalNoise = new FractalNoise(H, scaleMag, octaves,new Perlin());
		float[,] map = new float[sizex, sizey];


		PerlinNoise perlin = new PerlinNoise(UnityEngine.Random.seed);
		for (int y = 0; y < sizey; y++) {
			for (int x = 0; x < sizex; x++) {
				
				float dx = (float)x / sizex;
				float dy = (float)y / sizey;
				
				map[x,y] = fractalNoise.HybridMultifractal(dx*scale, dy*scale, offset)+0.5f;
			}
		}
		
		return map;
	}

	/// <summary>
	/// Moisture ignores height; it is rescaled noise with 12 octaves and coordinate scale 12.
	/// </summary>
	private float[,] generateMoisture(int sizex, int sizey)
	{
		float octaves = 12;
		float scale = 12;
		var rawdata = generateFBM(sizex,sizey,octaves,scale);

		return Normalize(rawdata);
	}

	/// <summary>
	/// Returns segments + 1 points, starting at origin. Each point is a random step of lengthMin to
	/// lengthMax from the one before.
	/// </summary>
	private Vector2[] DrawRandomLine(Vector2 origin, int segments, float lengthMin, float lengthMax) {
		
		Vector2[] line = new Vector2[segments+1];
		line[0] = origin;
		
		for(int i=0; i < segments; i++)
		{
			Vector2 endpoint = Vector2.zero;
			// endpoint starts at zero, which fails this test, so at least one step is always
			// drawn. A step is redrawn until it lies strictly inside the field width and height.
			while(endpoint.x <= 0 || endpoint.x >= width || endpoint.y <= 0 || endpoint.y >= height)
			{
				float dist = UnityEngine.Random.Range(lengthMin, lengthMax);;
				endpoint = (line[i])+(UnityEngine.Random.insideUnitCircle*dist);
			}
			line[i+1] = endpoint;
		}
		
		return line;
	}

	/// <summary>
	/// Returns a new array sized by a. b must be at least as large.
	/// </summary>
	private float[,] Multiply(float[,] a,float[,] b)
	{
		int width = a.GetLength(0);
		int height = a.GetLength(1);

		float[,] result = new float[width,height];

		for(int y=0;y < height;y++)
		{
			for(int x=0; x < width; x++)
			{
				result[x,y] = a[x,y] * b[x,y];
			}
		}

		return result;
	}

	/// <summary>
	/// Adds b scaled by factor into a in place, and returns a.
	/// </summary>
	private float[,] Add(float[,] a, float[,] b, float factor)
	{
		int width = a.GetLength(0);

		for(int y=0; y < a.GetLength(1); y++)
		{
			for(int x=0; x < width; x++)
			{
				a[x,y] += b[x,y]*factor;
			}
		}

		return a;
	}

	//rescale a grid
	private float[,] Normalize(float[,] grid)
	{
		// Returns a new array and leaves the input unchanged.
		int width = grid.GetLength(0);
		int height = grid.GetLength(1);
		float[,] result = new float[width,height];

		float min = float.PositiveInfinity;
		float max = float.NegativeInfinity;

		for(int y=0; y < height; y++)
		{
			for(int x=0; x < width; x++)
			{
				var h = grid[x,y];
				if(h > max)
				{
					max = h;

				}
				if (h < min)
				{
					min = h;
				}
			}
		}

		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				// Maps min to 0 and max to 1. With min 2 and max 6, a cell of 3 becomes (3-2)/4 =
				// 0.25.
				result[x,y] = (grid[x,y]-min)/(max - min);

				if(result[x,y] > 1.0f || result[x,y] < 0.0f)
				{
					Debug.Log("ERROR: normalized to " + result[x,y]);
				}
			}
		}

		return result;
	}


	/// <summary>
	/// Scans the field grid, not the mapGrid argument, and returns every cell that passes fitness.
	/// </summary>
	public List<Vector3> generateValidSpots(float[,] mapGrid, SpotFitness fitness)
	{
		List<Vector3> validSpots = new List<Vector3>();

		for (int y = 0; y < grid.GetLength(1); y++) {
			for (int x = 0; x < grid.GetLength(0); x++) {
				//determine if its a valid land height for village
				if (fitness (grid [x, y])) {
					// The vector holds (x, height, y), so the grid's y lands in z.
					validSpots.Add (new Vector3 (x, grid [x, y], y));
				}
			}
		}
		
		return validSpots;
	}

	bool isValidVillageSpot(float h)
	{
		// An open range: cells at exactly 0.15 or 0.9 are rejected.
		return h > 0.15f && h < 0.9f;
	}
	/// <summary>
	/// Places numVillages sites on distinct, well-spaced valid cells. Each becomes a dungeon or a
	/// village with a generated name.
	/// </summary>
	List<SiteData> generateSites(int numVillages)
	{
		//minimum distance cities spawn from each other (squared)
		int minDist = 5;
		// The squared form lets the check compare against sqrMagnitude. Height sits in y, so a
		// small height difference adds to the distance too.
		float minDistance = Mathf.Pow (minDist, 2);		
		
		List<Vector3> citySpots = new List<Vector3>();
		List<Vector3> validSpots = generateValidSpots(grid,isValidVillageSpot);
		
		//generate cities
		for (int i=0;i<numVillages;i++) {
			
			//find a random spot that is a valid location for a city
			//and is not close to another city
			Vector3 spot = new Vector3(-1,-1,-1);
			bool valid = false;
			int loop = 0;
			while(!valid)
			{
				// At most 11 draws are made. After that the last drawn spot is kept, even if it is
				// a duplicate or too close to another site.
				if(loop > 10)
				{
					break;
				}
				loop++;
				// The int Range excludes its upper bound, so any valid spot can be chosen.
				// An empty list makes this throw.
				spot = validSpots[UnityEngine.Random.Range(0,validSpots.Count)];
				
				//already used this spot..ignore
				if(citySpots.Contains(spot))
				{
					continue;
				}
				else
				{
					valid = true;
					//check to make sure there is not already a city near this spot
					foreach(Vector3 c in citySpots)
					{
						var d = (c-spot).sqrMagnitude;
						if(d < minDistance)
						{
							//was too close..need to find another spot
							valid = false;
							break;
						}
					}
				}			
			}
			
			// Each village adds exactly one spot, so the site count always equals numVillages.
			citySpots.Add(spot);			
		}

		List<SiteData> sites = new List<SiteData>();
		Culture cultures = Culture.fromFile("cultures_base.json");
		// Ids start at 1 and follow the order of citySpots.
		uint siteId = 1;
		//convert vectors into sites
		foreach(var v in citySpots)
		{			
			SiteData site = new SiteData();
			site.id = siteId;
			siteId++;

			// The grid's x and y are stored from the vector's x and z.
			site.position = new int[2]{(int)v.x,(int)v.z};			
			// About one site in five becomes a dungeon. Only dungeons build floors through
			// dungeonGen.
			if(UnityEngine.Random.value < 0.2f)
			{
				site.name = Generator_dungeon.createName();
				site.siteType = "dungeon";
				site.dungeon = createDungeon(site);
			}
			else
			{
				site.name = cultures.createVillageName();
				site.siteType = "village";
			}
			sites.Add(site);
		}

		return sites;
	}

	DungeonData createDungeon(SiteData site)
	{
		DungeonData dungeon = new DungeonData();
		dungeon.siteId = site.id;
		dungeon.name = site.name;
		dungeon.floors = new List<FloorData>();

		// Between 2 and 4 floors, numbered from 1.
		dungeon.lastFloor = UnityEngine.Random.Range(2,5);
		for(int i=0;i < dungeon.lastFloor; i++)
		{
			dungeon.floors.Add(dungeonGen.GenerateFloor(i+1));
		}

		return dungeon;
	}
}
