/*
 * Holds a chunk's position, climate values and a resource table, with elevation stored as the z
 * component of position.
 */
using UnityEngine;
using System.Collections;

public class Chunk {
	public Vector3 position;
	public float temperature;
	public float humidity;
	
	public Hashtable resources; // rocks, wood, metal, herbs, diamonds

	public float elevation {
		get { return position.z; }
		set { position.z = value; }
	}

	public Hashtable generateResources() {

		return null;
	}
}
