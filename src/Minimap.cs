/*
 * Moves the minimap player dot by scaling world x and z by mapSize/worldSize into pixels; x = 100
 * with sizes 512 and 256 gives 50 px. The map texture comes from the overworld.
 */
using UnityEngine;
using System.Collections;

public class Minimap : MonoBehaviour
{
	public Overworld overworld;
	public GUITexture playerDot;
	public Transform player;
	public int worldSize = 512, mapSize = 256;
	
	Vector3 origin;
	float xsize, ysize;
	
	void Start()
	{
		origin = this.transform.localPosition;
		
		xsize = 1f - origin.x;
		ysize = 1f - origin.y;
		
		StartCoroutine("StartUp");
	}
	
	IEnumerator StartUp()
	{
		// The wait resumes on a later frame, so the overworld texture is read after Start has run.
		yield return new WaitForSeconds(0.002f);
		guiTexture.texture = overworld.mapTexture;
	}
	
	void Update()
	{
		int relativeX = (int)(player.position.x/worldSize * mapSize);
		int relativeY = (int)(player.position.z/worldSize * mapSize);
		
		playerDot.pixelInset = new Rect(relativeX, relativeY, 8, 8);
	}
}
