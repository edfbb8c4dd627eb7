/*
 * Controls a gate that shows a floating count of remaining enemies and opens or closes by playing
 * the same animation forward or backward.
 */
using UnityEngine;

[AddComponentMenu("DudeWorld/Gate")]
public class Gate : MonoBehaviour {
	
	bool isOpen;
	TextMesh label;
	private string animName = "gate_open";
	
	void Start () {
		
		// The label comes from the 3DLabel resource, is spawned half a unit above the gate and
		// stays hidden until a nonzero enemy count arrives.
		GameObject baseText = Resources.Load("3DLabel") as GameObject;
		
		GameObject newText = Instantiate(baseText, transform.position, transform.rotation) as GameObject;
			
		newText.transform.Translate(0, 0.5f, 0.00f);
		label = newText.GetComponent<TextMesh>();
			
		label.gameObject.SetActive(false);
		
	
	}
	
	public void OnRemainingEnemies(int enemies) {
		if (enemies == 0) {
			label.gameObject.SetActive(false);
		} else {
			label.gameObject.SetActive(true);
			
			label.text = enemies+"";
		}
	}
	
	public void OnOpen() {
		if (isOpen) return;
		label.gameObject.SetActive(false);
		animation[animName].speed = 1;
		animation.Play(animName);
		isOpen = true;
		if (audio != null) {
			audio.Play();
		}
	}
	
	public void OnClose() {
		if (!isOpen) return;
		label.gameObject.SetActive(false);
		// Speed -1 runs gate_open in reverse to close the gate.
		animation[animName].speed = -1;
		animation.Play(animName);
		isOpen = false;
	
	}
}
