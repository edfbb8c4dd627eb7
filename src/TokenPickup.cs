/*
 * Makes a collectible token that ignores touches briefly after spawning; when a Player touches it,
 * it flies toward that player, removes its collider, notifies the player, and destroys itself
 * halfway through the move.
 */
using UnityEngine;
using System.Collections;

public class TokenPickup : MonoBehaviour 
{
	string messageName = "OnTokenPickup";
	
	float animDelay = 0.3f;
	float animLength = 0.6f; //also spin time
	
	// Use this for initialization
	void Start () 
	{
		// The collider stays off for animDelay seconds.
		StartCoroutine("doStartAnim");
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag ("Player"))
		{
			iTween.MoveTo (gameObject, other.transform.position, animLength);
			// Removing the collider at once stops a second pickup.
			Destroy (collider);
			StartCoroutine ("Kill");
			
			other.gameObject.SendMessage (messageName, 1, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	IEnumerator doStartAnim()
	{
		collider.enabled = false;
		yield return new WaitForSeconds(animDelay);
		collider.enabled = true;
	}
	
	IEnumerator Kill()
	{
		// Half of animLength, so 0.3 seconds.
		yield return new WaitForSeconds(animLength/2);
		Destroy(gameObject);
		StopAllCoroutines();
	}
}
