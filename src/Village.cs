/*
 * A village record with name, position, population table and Mythos; totalPopulation counts the
 * table entries.
 */
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;

public class Village {

	// where people live
	public string name;
	public Vector3 position;
	
	public Hashtable population;
	
	public Mythos mythos;

	public int totalPopulation {
		get { return population.Count; }
	}
}

public class Mythos {
	public long id;
}
