/*
 * Spawns the prefab for the current dungeon level at this transform and then destroys itself.
 * Levels past the array reuse the last prefab, unless onlySelectedLevels is set, in which case
 * nothing spawns.
 */
using UnityEngine;

public class LevelSpawner : MonoBehaviour
{
	public bool onlySelectedLevels = false;
	public GameObject[] prefabs;
	
	void Start()
	{
		int level = Director.GetSingleton().dungeonLevel;
		
		if (onlySelectedLevels)
		{
			if (level > prefabs.Length)
			{
				Destroy(this.gameObject);
				return;
			}
		}
		
		level = Mathf.Min(level, prefabs.Length);
		
		// The level counts from 1, so level 1 uses prefabs[0].
		Object.Instantiate(prefabs[level-1], this.transform.position, this.transform.rotation);
		
		Destroy(this.gameObject);
	}
}
