/*
 * Turns an object to face the same way as the main camera on each frame it is on screen, using its
 * own renderer or, lacking one, its child renderers.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
    private Renderer[] childRenderers;
    
    private void Start() {
        if (renderer == null) {
            // Children are gathered once here, so renderers added later are not checked.
            childRenderers = GetComponentsInChildren<Renderer>();
        }
    }

    public bool IsVisible {
        get {
            if (renderer != null) {
                return renderer.isVisible;
            }
            else {
                foreach (Renderer child in childRenderers) {
                    if (child.isVisible) {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    private void LateUpdate() {
        if (IsVisible) {
            transform.rotation = Camera.main.transform.rotation;
        }
    }
}
