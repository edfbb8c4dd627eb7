using UnityEngine;

public class WorldMaterial : MonoBehaviour {

	public ContinentGenerator generator;

	// Use this for initialization
	void Start () {
		// generator.terrainTex must be set before this Start runs, or the material gets no
		// texture.
		renderer.material.mainTexture = generator.terrainTex;
	}
}
