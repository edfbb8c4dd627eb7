/*
 * Builds a random weapon at start from one grip, hilt and blade prefab, instantiated in that order
 * under this object and stacked along local z. Stacking starts at -0.35, or -0.05 with
 * handleOrientation, and only the second part moves the origin: by the local z of its "tip" child,
 * or by its bounds depth when it has none. Colours are chosen once per weapon. Every MeshFilter
 * and MeshRenderer in each part gets the colours and shared material. A trail, when set, is
 * parented to the blade part.
 */
using UnityEngine;

public class WeaponObjectBuilder : MonoBehaviour {
	public Material weaponMaterial;

	public GameObject[] gripMeshes;
	public GameObject[] hiltMeshes;
	public GameObject[] bladeMeshes;

	public Color[] handleColors;
	public Color[] hiltColors;
	public Color[] bladeColors;

	public GameObject trailPrefab;

	public bool handleOrientation = false;
	
	void Start() {
		// All three prefab arrays must hold at least one entry, or the indexing below fails.
		int k = UnityEngine.Random.Range(0,gripMeshes.Length);
		int h = UnityEngine.Random.Range(0,hiltMeshes.Length);
		int j = UnityEngine.Random.Range(0,bladeMeshes.Length);
		
		GameObject[] proto = {
			gripMeshes[k],
			hiltMeshes[h],
			bladeMeshes[j]
		};

		// use the proto method
		BuildWeapon(gameObject, proto);
	}
	
	void Serialize () {
	}
	
	public GameObject BuildWeapon(GameObject root, GameObject[] meshes) {
		float mesh_scale = 0.75f;

		float halfLength;
		float fullLength;
		
		// randomize swords
		Color blade = bladeColors[UnityEngine.Random.Range(0,bladeColors.Length)];
		Color hilt = hiltColors[UnityEngine.Random.Range(0,hiltColors.Length)];
		Color handle = handleColors[UnityEngine.Random.Range(0,handleColors.Length)];
		
		int i=1;
		float curOrigin = -0.35f;
		if(handleOrientation) { curOrigin = -0.05f; }
		
		foreach(GameObject mesh in meshes) {
			
			// create the part model
			GameObject part = MakePart(mesh, weaponMaterial, new Color[] { blade, hilt, handle });
			Mesh theMesh = part.GetComponentInChildren<MeshFilter>().mesh;
			part.transform.parent = root.transform;
			part.transform.localRotation = Quaternion.identity;
			
			part.transform.localPosition = new Vector3(0,0,curOrigin);
			
			if(i==1) {
				halfLength = theMesh.bounds.size.z;
				fullLength = halfLength * 3;
			}
			else if(i==3) {
				if(trailPrefab != null) {
					// trail
					GameObject trail = Instantiate(trailPrefab, part.transform.position, part.transform.rotation) as GameObject;
					// Parented to the blade and left at its pivot, the trail follows that part
					// directly.
					trail.transform.parent = part.transform;
					trail.transform.Rotate(90,0,0);
					
					TronTrail tt = trail.GetComponent<TronTrail>();
					// The trail height is the blade's bounds depth times the 0.75 root scale.
					tt.height = theMesh.bounds.size.z*mesh_scale;
				}
			}
			
			
			// For example, a tip at local z 0.4 places the third part at -0.35 + 0.4 = 0.05, while
			// the first two parts both sit at -0.35.
			if(i==2) {

				Transform tip = part.transform.Find("tip");

				if(tip!=null) {
					curOrigin+=tip.localPosition.z;
				} else {
					curOrigin += theMesh.bounds.size.z;
				}
			}
			
			i++;
		}
		
		root.transform.localScale = Vector3.one * mesh_scale;
		// scale 0.75f
		
		return root;
	}
	
	/// <summary>
	/// Unlike the single-mesh version in WeaponBuilder, this applies the material and colours to
	/// every renderer and filter in the part.
	/// </summary>
	public GameObject MakePart(GameObject partPrefab, Material material, Color[] colors) {
		
		GameObject part = Instantiate(partPrefab, transform.position, transform.rotation) as GameObject;
		part = MeshUtils.ProcessOriginAlignedFBX(part);
		MeshFilter[] mfs = part.GetComponentsInChildren<MeshFilter>();
		MeshRenderer[] mrs = part.GetComponentsInChildren<MeshRenderer>();
		
		foreach(MeshRenderer mr in mrs) {
			mr.sharedMaterial = material;
		}
		
		foreach(MeshFilter mf in mfs) {
			MeshUtils.WeaponColor(mf.mesh, new Color[] { colors[0], colors[1], colors[2] });
		}
		
		return part;
	}
}
