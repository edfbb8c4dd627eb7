/*
 * Switches between child menus of this object and drives a selector over their numbered buttons
 * with vertical axis input. OnChooseMenu hides the old menu, shows the named one, resets state and
 * selects button_1. Update then steps the index once per press and sends OnClicked to the selected
 * button when the select button goes down.
 */
using UnityEngine;

public class GUIMenuChooser : MonoBehaviour {
	
	public GameObject activeMenu;
	public Transform selector;
	
	private int activeIndex = 1;
	private Transform activeElement;
	
	private bool moved;
	
	void Start() {
		
		if (activeMenu != null) {
			OnChooseMenu(activeMenu.name);
		}
		
	}
	
	public void OnChooseMenu(string menuName) {
		
		Transform newMenu = transform.Find(menuName);
		
		if (activeMenu != null) {
			activeMenu.SetActiveRecursively(false);
		}
		
		activeMenu = newMenu != null ? newMenu.gameObject : null;
		if (activeMenu != null) {
			Debug.Log("Activating GUI Menu : "+activeMenu.name);
			activeMenu.SetActiveRecursively(true);
			
			Reset();
			SetMenuButton(1);
		} else {
			Debug.LogError("GUI Menu not found: '"+menuName+"'");
		}
		
		
	}
	
	void Reset() {
		selector.gameObject.SetActive(false);
		moved = false;
		activeElement = null;
		activeIndex = 1;
	}
	
	void Update() {
		if (activeElement != null) {
			
			float move = GetMove();
			if (move != 0) {
				// moved stays set until the axis returns to zero, so a held stick moves only one
				// step.
				if (!moved) {
					int newIndex = activeIndex;
					if (move > 0) {
						newIndex--;
					} else {
						newIndex++;
					}
					SetMenuButton(newIndex);
					moved = true;
				}
			} else {
				moved = false;
			}
			
			if (Utils.GetSelectButtonDown()) {
				activeElement.gameObject.SendMessage("OnClicked");
			
			}
		}
	
	}
	
	bool GetMoveDown() {
		
		for (int i=INPUT_MIN; i <= INPUT_MAX; i++) {
			if (Input.GetButtonDown("Vertical_"+i)) {
				return true;
			}
		}
			
		return false;
	}
	
	const int INPUT_MIN = 0;
	const int INPUT_MAX = 4;
	
	/// <summary>
	/// Returns the first nonzero raw value among axes Vertical_0 to Vertical_4, so the
	/// lowest-numbered moving input wins.
	/// </summary>
	float GetMove() {
		
		for (int i=INPUT_MIN; i <= INPUT_MAX; i++) {
			float move = Input.GetAxisRaw("Vertical_"+i);
			if (move != 0) {
				return move;
			}
		}
			
		return 0;
		
	}
	
	/// <summary>
	/// If no button with that index exists, the selection stays unchanged, which stops movement at
	/// either end of the menu.
	/// </summary>
	void SetMenuButton(int index) {
		
		Transform newActiveButton = activeMenu.transform.Find("button_"+index);
		
		
		if (newActiveButton != null) {
			Debug.Log("setting menu button to "+newActiveButton.name);
			
			activeElement = newActiveButton;
			activeIndex = index;
			
			
			selector.gameObject.SetActive(true);
			
			this.selector.transform.position = activeElement.position;
			
		}
		
	}
	
}
