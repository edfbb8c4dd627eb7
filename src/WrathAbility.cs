/*
 * Tracks bloodlust, raised by damage dealt and enemy deaths and lowered by hits taken, and shows
 * it on the scene meter named "Bloodlust". Bloodlust drops to zero after 3 seconds without damage
 * dealt. A death that reaches the maximum asks Director to heal everyone; on success, bloodlust
 * resets and the wrath effects play.
 */
using UnityEngine;

[AddComponentMenu("DudeWorld/Ability : Wrath")] 
public class WrathAbility : MonoBehaviour {

	public CompoundMeter bloodlustMeter;
	public AudioClip wrathSound;

	private int bloodLust = 0;
	private float lastDamageDealt = 0;
	private int maxBloodLust = 100;
	private float bloodlustDecay = 3; // seconds before bloodlust goes back to zero

	void Start () {
		Setup();
	}

	public void Setup() {
		UpdateMaxBloodLust();

		bloodlustMeter = GameObject.Find("Bloodlust").GetComponent(typeof(CompoundMeter)) as CompoundMeter;
		bloodlustMeter.maxValue = maxBloodLust;
	}

	private void UpdateMaxBloodLust() {
		GameSettings settings = GameSettings.GetSingleton();
		if(settings == null) { return; }
		
		int count = settings.totalActivePlayers;
		
		// The maximum scales with active players, so two players give 60 + 80 = 140; with no
		// settings, the previous maximum stays.
		maxBloodLust = 60 + 40*count;
	}
	
	void FixedUpdate () {

		// reset bloodlust after no damage is done to wallow
		if(Time.fixedTime - lastDamageDealt >= bloodlustDecay) {
			bloodLust = 0;
		}

		// percent fades linearly from 1 to 0 over the decay window; 1.5 seconds after damage it is
		// 0.5, so the second meter value is half of bloodLust.
		float percent = Mathf.Max(0,1-(Time.fixedTime - lastDamageDealt) / bloodlustDecay);

		if(bloodlustMeter != null) {
			bloodlustMeter.currentValues[0] = bloodLust;
			bloodlustMeter.currentValues[1] = percent*bloodLust;
		}
	}
	
	public void OnDudeDeath(Dude dood) {
		// collect blood
		bloodLust += 20;
		
		// Deaths add 20 without clamping, and bloodlust resets only when OnHealAll reports a heal.
		if(bloodLust >= maxBloodLust) {
			Director dir = GetComponent(typeof(Director)) as Director;
			bool healed  = dir.OnHealAll(10);
			if(healed) {
				bloodLust = 0;
				dood.SendMessage("OnExplode", SendMessageOptions.DontRequireReceiver);
				Camera.main.SendMessage("DoEffect", 0.05f);
				
				GameObject wrath_effect = Resources.Load("Effects/effect_wrath") as GameObject;
				Instantiate(wrath_effect, dood.transform.position, dood.transform.rotation);				
			}
		}
	}

	public void OnPlayerHit(DamageEvent data) {
		bloodLust -= data.damage;
	}

	public void OnPlayerDeath(int playerNum) {
		UpdateMaxBloodLust();
	}

	public void OnReviveAll() {
		UpdateMaxBloodLust();
	}

	public void OnDamageDealt(DamageEvent data) {
		// Events with neither damage nor knockback are ignored, but knockback-only events still
		// restart the decay timer.
		if(data.damage <= 0 && data.knockback <= 0) {
			return;
		}

		bloodLust += data.damage;
		if(bloodLust > maxBloodLust) { 
			bloodLust = maxBloodLust;
		}
		lastDamageDealt = Time.fixedTime;
	}
}
