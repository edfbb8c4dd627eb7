/*
 * Gives each named body part the skin material when one is set, recolors every part's mesh when at
 * least four colors are given, then removes itself.
 */
using UnityEngine;

public class BodyColorizer : MonoBehaviour {
    public Transform animated;
    public Material skin;
    public Color[] colors;
    private string[] parts = new string[] { 
        "torso/head/hair", "torso/head", "torso",
        "l_leg", "r_leg",
        "torso/l_forearm", "torso/r_forearm",
        "torso/l_forearm/l_hand", "torso/r_forearm/r_hand" };
    
    private void Start() {
        if (skin != null) 
        { 
            foreach (string part in parts) {
                animated.Find(part).renderer.sharedMaterial = skin;
            }
        }
        if (colors.Length >= 4) {
            foreach (string part in parts) {
                // MeshFilter.mesh returns a per-object copy, so the recoloring leaves the shared
                // mesh asset untouched.
                Mesh mesh = animated.Find(part).GetComponent<MeshFilter>().mesh;
                MeshUtils.WeaponColor(mesh, colors);
            }
        }
        Destroy(this);
    }
}
