using UnityEngine;

// A human player's hands on a SwordzDude: the buttons of player humanPlayer, the life meter, gold.
public class SwordzPlayer : MonoBehaviour {
	// How many enemies may attack one player at the same time.
	public static int simultaneousAttackers = 2;
	
	public int humanPlayer = 1;
	public bool mouseControls;
	public Transform lifeMeter;
	
	private SwordzDude swordz;
	private Damageable damageable;
	
	void Awake() {
		swordz = GetComponent(typeof(SwordzDude)) as SwordzDude;
		damageable = GetComponent(typeof(Damageable)) as Damageable;
	}
	
	void Update() {
		if (lifeMeter != null) {
			CompoundMeter meter = lifeMeter.GetComponent(typeof(CompoundMeter)) as CompoundMeter;
			if (meter != null) {
				meter.maxValue = damageable.maxHealth;
				meter.currentValues = new float[] {damageable.GetHealth(), 0};
			}
		}
		
		if (swordz.isDisabled) {
			return;
		}
		
		string attack = "Attack_" + humanPlayer;
		if (Input.GetButtonDown(attack)) {
			swordz.Grab();
		} else if (Input.GetButtonUp(attack)) {
			swordz.Release();
		}
		
		// Dodge on the press; keeping the button held sprints once the dodge is over.
		string dodge = "Dodge_" + humanPlayer;
		if (Input.GetButtonDown(dodge)) {
			SendMessage("OnDodge", SendMessageOptions.DontRequireReceiver);
		} else if (Input.GetButton(dodge)) {
			SendMessage("OnSprint", SendMessageOptions.DontRequireReceiver);
		} else if (Input.GetButtonUp(dodge)) {
			SendMessage("OnSprintEnd", SendMessageOptions.DontRequireReceiver);
		}
		
		string block = "Block_" + humanPlayer;
		if (Input.GetButton(block)) {
			if (!swordz.status.blocking && !swordz.status.dodging) {
				swordz.OnBlock();
			}
		} else if (Input.GetButtonUp(block)) {
			swordz.OnBlockEnd();
		}
	}
	
	// Sent by a TokenPickup that flies to this player.
	void OnTokenPickup(int amount) {
		Director director = Director.GetSingleton();
		if (director != null) {
			director.AddTokens(amount);
		}
	}
}
