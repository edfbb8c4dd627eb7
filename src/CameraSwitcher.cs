/*
 * Cycles through a list of camera objects on a key press, deactivating the current one with its
 * children and activating the next.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Camera Switcher")]
public class CameraSwitcher : MonoBehaviour {
    public Transform[] cameras;
    public int currentCamera;
    public KeyCode switchKey;

    private Transform cam;
    
    private void Start() {
        cam = cameras[currentCamera];
    }
    
    private void Update() {
        if (Input.GetKeyDown(switchKey)) {
            OnSwitchCamera();
        }
    }
    
    private void OnSwitchCamera(){
        cam.gameObject.SetActiveRecursively(false);
        
        // Wraps to the first camera after the last; with three cameras the order is 0, 1, 2, 0.
        int index = currentCamera + 1;
        if (index >= cameras.Length) {
            index = 0;
        }
        currentCamera = index;
        
        cam = cameras[currentCamera];
        cam.gameObject.SetActiveRecursively(true);
    }
}
