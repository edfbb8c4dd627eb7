using UnityEngine;

public class RandomMaterial : MonoBehaviour
{
	public Material[] possibleMaterials;
	
	void Start()
	{
		// Pick a material to apply to this object at random
		int chosenMaterial = Random.Range(0, possibleMaterials.Length);
		// Assigning sharedMaterial changes this renderer without creating a material instance; the
		// array must not be empty.
		renderer.sharedMaterial = possibleMaterials[chosenMaterial];
	}
}
