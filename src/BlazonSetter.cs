/*
 * After a short wait, puts the blazon texture on this renderer's shared material, falling back to
 * the Director's Blazon when none is assigned.
 */
using UnityEngine;
using System.Collections;

public class BlazonSetter : MonoBehaviour {
    public Blazon blazon;

    private void Start() {
        StartCoroutine("Set");
    }

    public IEnumerator Set() {
        yield return new WaitForSeconds(0.005f);
        if (blazon == null) {
            blazon = Director.GetSingleton().GetComponent(typeof(Blazon)) as Blazon;
        }
        renderer.sharedMaterial.mainTexture = blazon.GetBlazon();
    }
}
