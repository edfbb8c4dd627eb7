/*
 * Dresses a character model on start. It swaps in torso and ponytail meshes loaded from Resources,
 * applies the optional skin material to every body part, recolors each part's mesh from a
 * ColorSettings asset, then removes itself.
 */
using UnityEngine;
using Urverden.Data;

public class BodyCustomizer : MonoBehaviour {
    public Transform animated;
    public Material skin;
    public Mesh hairMesh;
    public Mesh headMesh;
    public Mesh torsoMesh;
    public Mesh lLegMesh;
    public Mesh rLegMesh;
    public Mesh lArmMesh;
    public Mesh rArmMesh;
    public Mesh lHandMesh;
    public Mesh rHandMesh;
    public ColorSettings colors;
    
    private string[] parts = new string[] { 
        "torso/head/hair", "torso/head", "torso",
        "l_leg", "r_leg",
        "torso/l_forearm", "torso/r_forearm",
        "torso/l_forearm/l_hand", "torso/r_forearm/r_hand" };
    
    private void Start() {
        var data = new CharacterData();
        // Gender is fixed at 0 here, so the mesh swap in SkinCharacter always runs.
        data.gender = 0;
        SkinCharacter(data);

        if (skin != null) 
        { 
            foreach (string part in parts) {
                animated.Find(part).renderer.sharedMaterial = skin;
            }
        }
        // Main, hair, skin, foot is the color order handed to MeshUtils.WeaponColor; there is no
        // length check as in BodyColorizer, so colors must be assigned.
        Color[] newColors = new Color[] {
            colors.mainColor, colors.hairColor, colors.skinColor, colors.footColor};
            foreach (string part in parts) {
                Mesh mesh = animated.Find(part).GetComponent<MeshFilter>().mesh;
                MeshUtils.WeaponColor(mesh, newColors);
            }
        Destroy(this);
    }
    
    private void SkinCharacter(CharacterData data) {
        if(data.gender == 0)
        {
            GameObject body = Resources.Load("Meshes/character_brynhildr") as GameObject;
            // Only torso and hair are replaced, and the loaded objects serve as mesh sources
            // without being instantiated.
            torsoMesh = body.transform.Find("torso").GetComponent<MeshFilter>().sharedMesh;

            GameObject hair = Resources.Load("Meshes/hair_ponytail") as GameObject;
            hairMesh = hair.GetComponent<MeshFilter>().sharedMesh;

            animated.Find("torso").GetComponent<MeshFilter>().sharedMesh = torsoMesh;
            animated.Find("torso/head/hair").GetComponent<MeshFilter>().sharedMesh = hairMesh;
        }
    }
}
