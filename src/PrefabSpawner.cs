using UnityEngine;
using System.Collections;

public class PrefabSpawner : MonoBehaviour
{
	public GameObject prefab;
	public float delay;
	
	void Start()
	{
		StartCoroutine("Spawn");
	}
	
	// Spawn() coroutine handler
	IEnumerator Spawn()
	{
		// Wait for the given number of seconds
		yield return new WaitForSeconds(delay);
		
		// Then instantiate it
		Object.Instantiate(prefab, transform.position, transform.rotation);
	}
}
