/*
 * Builds a dungeon floor in two passes. GenerateFloor walks a temporary "turtle" transform forward
 * one roomSize step per main room, picks a straight, turn or junction chunk at each step, and
 * records each choice as RoomData with a stored position and a y rotation. RenderFloor later
 * instantiates those records from Resources and surrounds every occupied cell with empty filler
 * chunks. Each junction also spawns one side room to its left or right, and the junction's
 * sideRoomRot holds that side's angle, which RenderFloor broadcasts to the junction chunk.
 * createName separately builds a random dungeon title from word lists.
 */
using UnityEngine;
using System.Collections.Generic;

using Urverden.Data;

public class Generator_dungeon: MonoBehaviour
{
	// Description of the level
	public string dungeonName;
	/// <summary>
	/// Grid spacing in world units. Turtle steps and filler-neighbour offsets both use it, so
	/// recorded rooms and filler cells fall on the same grid.
	/// </summary>
	public float roomSize = 15f;
	
	// Prefab references
	public GameObject turtlePrefab;
	
	public Transform endChunk;
	public GameObject endChunkPrefab;

	public GameObject[] chunkPrefabs;
	public GameObject[] turnChunkPrefabs;
	public GameObject[] junctionChunkPrefabs;
	public GameObject[] sideChunkPrefabs;
	
	public GameObject emptyChunkPrefab;
	// End prefab references
	
	public float turnChance = 0.6f, sideroomChance = 0.4f;
	public int mainRooms, bigRooms;
	
	public DungeonData data;
	
	void Start()
	{
	}

	public static string createName()
	{
		// Each picked word carries a trailing space, so templates write "{1}of" with no space. {0}
		// is an adjective, {1} a noun, {2} a pronoun, {3} a title, {4} an abstract and {6} a place
		// name, in the argument order of the Format call below.
		string[] possibilities = {
			"{6}: the {1}of {4}", 
			"{6}: the {0}{1}of {4}",
			"{6}: the {1}of {0}{4}",
			"{6}: the {0}{1}",
			"The {0}{1} of {6}",
			"{2}{3}'s {0}{1}",
			"{2}{3}'s {1}of {4}",
			"{2}{3}'s {0}{1}of {4}",
			"The {0}{1}of {2}{3}"
		};
		
		string[] adjectives, nouns, titles, pronouns, abstracts, placenames;
		
		// If any of the six lists fails to load, the method returns an error message as the name
		// instead of throwing.
		try
		{
			adjectives = CSVReader.read("Data/adjectives");
			nouns = CSVReader.read("Data/nouns");
			titles = CSVReader.read("Data/titles");
			pronouns = CSVReader.read("Data/pronouns");
			abstracts = CSVReader.read("Data/abstracts");
			placenames = CSVReader.read("Data/placenames");
		}
		catch
		{
			return "can't find Resources/Data/*.txt";
		}
		
		string adj1 = adjectives[Random.Range(0, adjectives.Length)]+" ";
		string noun1 = nouns[Random.Range(0, nouns.Length)]+" ";
		string title1 = titles[Random.Range(0, titles.Length)]+" ";
		string pronoun1 = pronouns[Random.Range(0, pronouns.Length)]+" ";
		string abstract1 = abstracts[Random.Range(0, abstracts.Length)]+" ";
		string adj2 = adjectives[Random.Range(0, adjectives.Length)]+" ";
		string place1 = placenames[Random.Range(0, placenames.Length)]+" ";
		
		int choice = Random.Range(0, possibilities.Length);
		string name = string.Format(possibilities[choice], adj1, noun1, pronoun1, title1, abstract1, adj2, place1);
		// Trim drops the trailing space left by the last word; for example, "The {0}{1}of {2}{3}"
		// gives "The A B of C D " before trimming.
		name = name.Trim();
		return name;
	}
	
	public FloorData GenerateFloor(int floorNum)
	{
		List <Vector3> wheres = new List<Vector3>();
		List <RoomData> floorRooms = new List<RoomData>();
		
		GameObject turtleGO = Instantiate(turtlePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		Transform theTurtle = turtleGO.transform;
		
		// Length of the current run of consecutive left or right turns; each resets when the
		// opposite direction is taken.
		int leftness = 0, rightness = 0;
		// Counts non-turn rooms since the last turn. A turn needs at least 1, so room 0 never
		// turns and two turn chunks never follow each other.
		int turnHistory = 0;
		wheres.Add(theTurtle.position);
		
		// Every mainLimbSize-th room becomes a junction. With mainRooms 10 and bigRooms 3,
		// ceil(3.33) = 4, so i = 3 and i = 7 are junctions; i > 1 keeps rooms 0 and 1 plain. With
		// bigRooms 0 the float division gives infinity, and no index is a junction.
		float mainLimbSize = Mathf.Ceil((float)mainRooms / bigRooms);
		for (int i = 0; i < mainRooms; i++)
		{
			float turnDir = 0;
			GameObject prefab;
			
			bool isJunction = i > 1 && (i+1) % mainLimbSize == 0;
			if (!isJunction && Random.value <= turnChance && turnHistory >= 1)
			{
				turnDir = 90;
				// && binds tighter than ||. A left turn is taken on a coin flip while fewer than
				// two lefts are in a row, and is forced after two rights; after two lefts a right
				// is forced, so three same-direction turns never occur in a row. -90 is a left
				// turn because positive y rotation turns clockwise seen from above.
				if (Random.value < 0.5f && leftness < 2 || rightness >= 2)
				{
					turnDir *= -1;
					leftness++;
					rightness = 0;
				}
				else
				{
					rightness++;
					leftness = 0;
				}
				
				int index = Random.Range(0, turnChunkPrefabs.Length);
				prefab = turnChunkPrefabs[index];
				turnHistory = 0;
			}
			else
			{
				if (isJunction)
				{
					prefab = junctionChunkPrefabs[Random.Range(0, junctionChunkPrefabs.Length)];
				}
				else
				{
					prefab = chunkPrefabs[Random.Range(0, chunkPrefabs.Length)];
				}
				
				turnHistory++;
			}
			
			Quaternion savedRot = theTurtle.rotation;
			
			// Left-turn chunks are stored rotated 90 degrees past the heading they were entered
			// with, while right turns and straight rooms keep that heading.
			if (turnDir < 0)
			{
				Vector3 angles = savedRot.eulerAngles;
				savedRot.eulerAngles = new Vector3(0, angles.y + 90, 0);
			}
			
			// Translate works in local space, so the step follows the current heading; from an
			// unrotated start the first room lands at (0, 0, roomSize).
			theTurtle.Translate(0, 0, roomSize);
			
			RoomData roomData = new RoomData();
			
			roomData.roomTypeName = prefab.name;
			roomData.position = SerializedData.BaseData.StoreFakeVector2(theTurtle.position);
			roomData.yRotation = (int)savedRot.eulerAngles.y;
			
			wheres.Add(theTurtle.position);
			// The turn is applied only after the room is recorded, so it changes where the next
			// room goes.
			theTurtle.Rotate(0, turnDir, 0);
			// Rotate the side rooms sometimes
			if (isJunction)
			{
				// The side room turns ±90, steps out and is recorded facing outward. The turtle
				// then steps back and undoes the turn, so the main path continues unchanged. The
				// side room enters the list before its junction room.
				float temprot = -90;
				if (Random.value < 0.5f)
				{
					temprot = 90;
				}
				
				theTurtle.Rotate(0, temprot, 0);
				theTurtle.Translate(0, 0, roomSize);
				GameObject sidePrefab = sideChunkPrefabs[Random.Range(0, sideChunkPrefabs.Length)];

				RoomData sideRoomData = new RoomData()
				{
					roomTypeName = sidePrefab.name,
					position = SerializedData.BaseData.StoreFakeVector2(theTurtle.position),
					yRotation = (int)theTurtle.rotation.eulerAngles.y
				};
				
				// RenderFloor broadcasts this angle to the junction chunk; 0 means the room has no
				// side room.
				roomData.sideRoomRot = (int)temprot;
				
				floorRooms.Add(sideRoomData);
				
				wheres.Add(theTurtle.position);
				
				theTurtle.position -= (theTurtle.forward * roomSize);
				theTurtle.Rotate(0, -temprot, 0);
			}
			
			floorRooms.Add(roomData);
		}
		// The end chunk sits one step past the last main room, along the final heading.
		theTurtle.Translate(0, 0, roomSize);
		RoomData endChunkData = new RoomData()
		{
			roomTypeName = endChunkPrefab.name,
			position = SerializedData.BaseData.StoreFakeVector2(theTurtle.position),
			yRotation = (int)theTurtle.rotation.eulerAngles.y
		};
		
		floorRooms.Add(endChunkData);
		wheres.Add(theTurtle.position);
		
		// The turtle only serves as a moving pose for this walk and is removed before the floor
		// data is returned.
		Object.Destroy(turtleGO);
		
		return new FloorData
		{
			rooms = floorRooms
		};
	}
	
	public void RenderFloor(List <RoomData> floorRooms, int floor)
	{
		List <Vector3> wheres = new List<Vector3>(), junctionPlaces = new List<Vector3>();
		// The origin is seeded as occupied, so filler is placed around the start cell but not on
		// it.
		wheres.Add(Vector3.zero);
		
		float mainLimbSize = Mathf.Ceil(mainRooms / bigRooms);
		
		foreach (RoomData rd in floorRooms)
		{
			Vector3 pos = SerializedData.BaseData.ConvertFakeVector2(rd.position);
			
			// Prefabs are loaded by their recorded name from Resources/Chunks/dungeon, so
			// roomTypeName must match a prefab there.
			GameObject prefab = Resources.Load("Chunks/dungeon/" + rd.roomTypeName) as GameObject;
			Quaternion quat = Quaternion.identity;
			quat.eulerAngles = new Vector3(0, rd.yRotation, 0);
			GameObject chunk = Instantiate(prefab, pos, quat) as GameObject;
			
			// Stripping the clone suffix lets the name check below see the prefab's own name.
			chunk.name = chunk.name.Replace("(Clone)", string.Empty);
			
			wheres.Add(chunk.transform.position);
			// Chunks whose name contains "empty" are remembered and get an extra emptyChunkPrefab
			// at their position after the fill.
			if (chunk.name.Contains("empty"))
			{
				junctionPlaces.Add(chunk.transform.position);
			}
			
			if (rd.sideRoomRot != 0)
			{
				// Sent through the whole chunk hierarchy as OnAddSideRoom, the message
				// ProcgenSubtractor defines; chunks without a receiver ignore it.
				chunk.BroadcastMessage("OnAddSideRoom", rd.sideRoomRot, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// The loop iterates a copy because it adds filler positions to wheres, and changing a List
		// while enumerating it throws. Filler added here is never expanded itself.
		List<Vector3> functionalWheres = new List<Vector3>(wheres);
		
		// Fill in the blanks
		foreach (Vector3 where in functionalWheres)
		{
			// The eight grid neighbours of a cell; with roomSize 15, a room at (15,0,0) checks x
			// from 0 to 30 and z from -15 to 15.
			Vector3[] adjaCoords = new Vector3[] {
				where + new Vector3(-roomSize, 0, -roomSize),	where + new Vector3(0, 0, -roomSize),	where + new Vector3(roomSize, 0, -roomSize),
				where + new Vector3(-roomSize, 0, 0), 		   /* empty space is here */			where + new Vector3(roomSize, 0, 0),
				where + new Vector3(-roomSize, 0, roomSize),		where + new Vector3(0, 0, roomSize),	where + new Vector3(roomSize, 0, roomSize),
			};
			
			foreach (Vector3 spot in adjaCoords)
			{
				// Adding each new filler to wheres keeps a cell shared by several rooms from
				// getting two fillers.
				if (!wheres.Contains(spot))
				{
					Object.Instantiate(emptyChunkPrefab, spot, Quaternion.identity);
					wheres.Add(spot);
				}
			}
		}
		
		
		foreach (Vector3 place in junctionPlaces)
		{
			Object.Instantiate(emptyChunkPrefab, place, Quaternion.identity);
		}
	}
}
