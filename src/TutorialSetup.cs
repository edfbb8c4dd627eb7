/*
 * Removes whichever instruction panel doesn't fit the Director's player mode, then deals 10 damage
 * to every Damageable.
 */
using UnityEngine;
using System.Collections;

public class TutorialSetup : MonoBehaviour 
{
	public Transform InstructionsButton, InstructionsMouse;
	
	// Use this for initialization
	void Start () 
	{
		if(Director.GetSingleton().isSinglePlayer)
		{
			Destroy(InstructionsButton.gameObject);
		}
		else
		{
			Destroy(InstructionsMouse.gameObject);
		}
		StartCoroutine(DelayedSetup());
	}
	
	IEnumerator DelayedSetup()
	{
		// The brief wait means the damage comes in a later frame, not during this Start.
		yield return new WaitForSeconds(0.01f); 
		foreach(Damageable d in GameObject.FindObjectsOfType(typeof(Damageable)))
		{
			d.AddHealth(-10);
		}
	}
}
