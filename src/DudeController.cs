using UnityEngine;

// Walks a player's dude from that player's stick, and leaves the corpse when the dude dies.
public class DudeController : MonoBehaviour {
	public int humanPlayer = 1;
	
	private Dude dude;
	private SwordzDude swordz;
	
	void Awake() {
		dude = GetComponent(typeof(Dude)) as Dude;
		swordz = GetComponent(typeof(SwordzDude)) as SwordzDude;
	}
	
	void FixedUpdate() {
		if (swordz != null && swordz.isDisabled) {
			return;
		}
		Vector3 dir = new Vector3(Input.GetAxis("Horizontal_"+humanPlayer), 0, Input.GetAxis("Vertical_"+humanPlayer));
		if (dir.sqrMagnitude > 1) {
			dir.Normalize();
		}
		dude.RawMotion(dir * dude.moveSpeed);
		dude.Look(dir);
	}
	
	// Sent by Damageable when the dude's health runs out.
	void OnDeath() {
		Director director = Director.GetSingleton();
		if (director != null) {
			// Director takes "graphics" as the corpse, so it is told while graphics is still ours.
			director.gameObject.SendMessage("OnPlayerDeath", humanPlayer, SendMessageOptions.DontRequireReceiver);
		}
		Transform graphics = transform.Find("graphics");
		if (graphics != null) {
			graphics.parent = null;
		}
		Destroy(gameObject);
	}
}
