/*
 * Raises the dude's move speed and walk animation speed by sprintMultiplier on OnSprint and
 * restores both on OnSprintEnd; disabling the component also ends the sprint.
 */
using UnityEngine;

[AddComponentMenu("DudeWorld/Ability : Sprint")]
public class SprintAbility : DudeAbility {
	private Dude dude;
	private SwordzDude swordzDude;
	private float originalSpeed;
	public float sprintMultiplier = 1.5f;
		
	private void Start () {
		dude = GetComponent(typeof(Dude)) as Dude;
		swordzDude = GetComponent(typeof(SwordzDude)) as SwordzDude;
		// The base speed is captured once here; with a speed of 4 and the default multiplier,
		// sprinting gives 6.
		originalSpeed = dude.moveSpeed;
	}
	
    public void OnSprint(){
		if(swordzDude == null || swordzDude.isDisabled || swordzDude.status.dodging || swordzDude.status.blocking || swordzDude.status.dodgingRecovery){
			// don't sprint while disabled or blocking
			return;
		}
			
    	dude.moveSpeed = originalSpeed * sprintMultiplier;
    	swordzDude.animated.animation["bjorn_walk"].speed = sprintMultiplier;
		swordzDude.status.running = true;
    }

    public void OnSprintEnd(){
		// Returns early when Start has not run, since the base speed is not known yet.
		if(dude == null){ return; }
    	dude.moveSpeed = originalSpeed;
		if(swordzDude != null && swordzDude.animated != null) {
    		swordzDude.animated.animation["bjorn_walk"].speed = 1;
			swordzDude.status.running = false;
		}
    }
	
	private void OnDisable(){
		OnSprintEnd();	
	}
}
