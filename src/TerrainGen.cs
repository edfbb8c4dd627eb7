/*
 * Builds a flat grid of blocks under this object when it wakes, and has a rough 2% chance per cell
 * of placing a tree two units above that cell; the running count goes to the progress text.
 */
using UnityEngine;

public class TerrainGen : MonoBehaviour 
{
	public GameObject blockPrefab;
	public GameObject treePrefab;
	public GUIText progress;
	public Vector3 dimensions;
	
	// Use this for initialization
	void Awake () {
		Generate();
	}
	
	void Generate()
	{
		int completed = 0;
		
		// The grid's depth along z comes from dimensions.y, so dimensions (10, 5) makes 50 blocks.
		for(int z = 0; z < dimensions.y; z ++)
		{
			for(int x = 0; x < dimensions.x; x++)
			{
				Vector3 pos = (transform.position + new Vector3(x, 0, z));
				GameObject b = (GameObject)Instantiate(blockPrefab, pos, Quaternion.identity);
				b.transform.parent = transform;
				
				if(Random.value < 0.02)
				{
					GameObject t = (GameObject)Instantiate(treePrefab, pos + Vector3.up*2,Quaternion.identity);
					t.transform.parent = transform;
				}
				
				completed ++;
				progress.text = "Generating Terrain\n" + completed;
			}
		}
	}
}
