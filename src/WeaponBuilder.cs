/*
 * Assembles a random three-part weapon under this object at start. When gripMeshes has entries, it
 * builds from instantiated prefabs; otherwise it builds from the raw handle, hilt and blade
 * meshes. Both BuildWeapon overloads pick one blade, hilt and handle colour for the whole weapon
 * and create each part through the matching MakePart overload. Each overload then stacks the parts
 * along local z by advancing curOrigin, attaches a trail to the third part when trailPrefab is
 * set, and scales the root by 0.75. The mesh overload makes bare GameObjects, while the prefab
 * overload instantiates prefabs and passes them through MeshUtils.ProcessOriginAlignedFBX.
 */
using UnityEngine;
using System;

public class WeaponBuilder : MonoBehaviour {
	public Material weaponMaterial;

	public Mesh[] handleMeshes;
	public Mesh[] hiltMeshes;
	public Mesh[] bladeMeshes;

	public GameObject[] gripMeshes;
	public GameObject[] crossguardMeshes;
	public GameObject[] warheadMeshes;

	public Color[] handleColors;
	public Color[] hiltColors;
	public Color[] bladeColors;
	
	public GameObject trailPrefab;

	public bool handleOrientation = false;
	
	void Start() {
		// sword of blade, hilt, and grip
		int k = UnityEngine.Random.Range(0,handleMeshes.Length);
		// Integer Random.Range excludes its upper bound, so each index falls in 0 to Length-1 of
		// its array.
		int h = UnityEngine.Random.Range(0,hiltMeshes.Length);
		int j = UnityEngine.Random.Range(0,bladeMeshes.Length);
		
		Mesh[] proto = {
			handleMeshes[k],
			hiltMeshes[h],
			bladeMeshes[j]
		};

		k = UnityEngine.Random.Range(0,gripMeshes.Length);
		h = UnityEngine.Random.Range(0,crossguardMeshes.Length);
		j = UnityEngine.Random.Range(0,warheadMeshes.Length);

		// Only gripMeshes is checked, so the prefab path also needs crossguardMeshes and
		// warheadMeshes to hold at least one entry each.
		if(gripMeshes.Length > 0) {
			GameObject[] architecture = {
				gripMeshes[k],
				crossguardMeshes[h],
				warheadMeshes[j]
			};

			BuildWeapon(gameObject, architecture);
		}
		else {		
			// use the proto method
			BuildWeapon(gameObject, proto);
		}
	}
	
	public GameObject BuildWeapon(GameObject root, Mesh[] meshes) {
		float mesh_scale = 0.75f;

		float halfLength;
		float fullLength;

		// randomize swords
		Color blade = bladeColors[UnityEngine.Random.Range(0,bladeColors.Length)];
		Color hilt = hiltColors[UnityEngine.Random.Range(0,hiltColors.Length)];
		Color handle = handleColors[UnityEngine.Random.Range(0,handleColors.Length)];

		int i=1;
		// The start offset is -3.75 times the first mesh's half depth, or -2.25 times with
		// handleOrientation; for a half depth of 0.2 that is -0.75 or -0.45.
		float curOrigin = meshes[0].bounds.extents.z * -3.75f;
		if(handleOrientation) { curOrigin = meshes[0].bounds.extents.z * -2.25f; }

		foreach(Mesh mesh in meshes) {
			
			// create the part model
			GameObject part = MakePart(mesh, weaponMaterial, new Color[] { blade, hilt, handle });
			part.transform.parent = root.transform;
			part.transform.localRotation = Quaternion.identity;

			// Centring the part at curOrigin plus its half depth puts its near end at curOrigin
			// when the mesh bounds are centred on its pivot.
			part.transform.localPosition = new Vector3(0,0,curOrigin + mesh.bounds.extents.z);

			if(i==1) {
				halfLength = mesh.bounds.size.z;
				fullLength = halfLength * 3;
			}
			else if(i==3) {
				// The trail starts at the third part, moves back half that part's depth along its
				// own z, and turns 90 degrees on x; its height is the part's depth times the same
				// 0.75 scale applied to the root.
				if(trailPrefab != null) {
					// trail
					GameObject trail = Instantiate(trailPrefab, part.transform.position, part.transform.rotation) as GameObject;
					trail.transform.parent = root.transform;
					trail.transform.Translate(0,0,-mesh.bounds.extents.z);
					trail.transform.Rotate(90,0,0);
				
					TronTrail tt = trail.GetComponent<TronTrail>();
					tt.height = mesh.bounds.size.z*mesh_scale;
				}
			}


			// The second part's length is measured only from vertices on the x = 0 plane, within
			// 0.001, as max_z + |min_z|; for example, min -0.1 and max 0.3 advance curOrigin by
			// 0.4. With no such vertices, both values fall back to extents.z.
			if(i==2) {

				float min_z = System.Single.PositiveInfinity;

				float max_z = System.Single.NegativeInfinity;

				Vector3[] verts = mesh.vertices;

				foreach(Vector3 vert in verts) {

					if(vert.x < 0.001f && vert.x > -0.001f) {

						if(vert.z > max_z) {
							Debug.Log ("found greatest: " + vert.z);
							max_z = vert.z;
						}

						if( vert.z < min_z ) {
							Debug.Log ("found least: " + vert.z);
							min_z = vert.z;
						}
					}
				}

				if(max_z == System.Single.NegativeInfinity) {
					max_z = mesh.bounds.extents.z;
				}

				if(min_z == System.Single.PositiveInfinity) {
					min_z = mesh.bounds.extents.z;
				}

				curOrigin += max_z + Mathf.Abs(min_z);
			}
			else {
				// Parts other than the second advance by their full bounds depth.
				curOrigin += mesh.bounds.size.z;
			}
			
			i++;
		}
		
		// Scaling happens after placement, so every offset above is in unscaled mesh units.
		root.transform.localScale = Vector3.one * mesh_scale;
		// scale 0.75f

		return root;
	}
	
	/// <summary>
	/// Creates a bare GameObject named after the mesh, gives it a filter and renderer, colours the
	/// filter's mesh and shares one material across the parts.
	/// </summary>
	public GameObject MakePart(Mesh mymesh, Material material, Color[] colors) {
		
		GameObject part = new GameObject();
		part.name = mymesh.name;
		MeshFilter mf = part.AddComponent(typeof(MeshFilter)) as MeshFilter;
		MeshRenderer mr = part.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		
		mf.mesh = mymesh;
		MeshUtils.WeaponColor(mf.mesh, new Color[] { colors[0], colors[1], colors[2] });
		mr.sharedMaterial = material;
		
		return part;
	}

	void Serialize () {
	}

	/// <summary>
	/// Places each prefab part at curOrigin, starting from 0, without the half-depth offset. Only
	/// the second part advances curOrigin, by half its greatest vertex z: with a greatest z of 0.6,
	/// the first two parts sit at 0 and the third at 0.3.
	/// </summary>
	public GameObject BuildWeapon(GameObject root, GameObject[] meshes) {
		float mesh_scale = 0.75f;

		float halfLength;
		float fullLength;
		
		// randomize swords
		Color blade = bladeColors[UnityEngine.Random.Range(0,bladeColors.Length)];
		Color hilt = hiltColors[UnityEngine.Random.Range(0,hiltColors.Length)];
		Color handle = handleColors[UnityEngine.Random.Range(0,handleColors.Length)];

		int i=1;
		float curOrigin = 0;
		foreach(GameObject mesh in meshes) {
			
			// create the part model
			GameObject part = MakePart(mesh, weaponMaterial, new Color[] { blade, hilt, handle });
			// Takes the first MeshFilter found on the processed part or its children for the
			// bounds and vertex checks.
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
					trail.transform.parent = root.transform;
					trail.transform.Translate(0,0,-theMesh.bounds.extents.z);
					trail.transform.Rotate(90,0,0);
					
					TronTrail tt = trail.GetComponent<TronTrail>();
					tt.height = theMesh.bounds.size.z*mesh_scale;
				}
			}
			
			
			if(i==2) {

				float min_z = System.Single.PositiveInfinity;
				
				float max_z = System.Single.NegativeInfinity;
				
				Vector3[] verts = theMesh.vertices;
				
				foreach(Vector3 vert in verts) {
					
					// This scan looks at every vertex, not just those at x = 0.
					if(vert.z > max_z) {
						Debug.Log ("found greatest: " + vert.z);
						max_z = vert.z;
					}
				}

				if(max_z == System.Single.NegativeInfinity) {
					max_z = theMesh.bounds.extents.z;
				}
				
				if(min_z == System.Single.PositiveInfinity) {
					min_z = theMesh.bounds.extents.z;
				}
				
				curOrigin += max_z / 2f;
			}
			
			i++;
		}

		root.transform.localScale = Vector3.one * mesh_scale;
		
		return root;
	}

	/// <summary>
	/// Instantiates the prefab at the builder's position and rotation and continues with the object
	/// ProcessOriginAlignedFBX returns. Only the first MeshFilter and MeshRenderer in its children
	/// get the colours and material.
	/// </summary>
	public GameObject MakePart(GameObject partPrefab, Material material, Color[] colors) {
		
		GameObject part = Instantiate(partPrefab, transform.position, transform.rotation) as GameObject;
		part = MeshUtils.ProcessOriginAlignedFBX(part);
		MeshFilter mf = part.GetComponentInChildren<MeshFilter>();
		MeshRenderer mr = part.GetComponentInChildren<MeshRenderer>();
		MeshUtils.WeaponColor(mf.mesh, new Color[] { colors[0], colors[1], colors[2] });
		mr.sharedMaterial = material;
		return part;
	}
}
