/*
 * Sends a named message to a recipient, or to the Director singleton, when an object with a chosen
 * tag enters, and by default destroys itself afterwards.
 */
using UnityEngine;

//triggers a message to a recipient when triggered
public class TriggerArea : MonoBehaviour 
{
	public string triggerOnTag;
	public Transform recipient;
	
	public string message;
	public object arg;
	
	public bool broadcast;
	public bool sendToDirector;
	public bool DestroyOnTriggered = true;
	public bool positionAsArgument;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag(triggerOnTag))
		{
			OnTriggered();
		}
	}
	
	public void OnTriggered()
	{
		if(sendToDirector)
		{
			// sendToDirector overrides the recipient field, so recipient may be left unset in that
			// case.
			doSend(Director.GetSingleton().gameObject);
		}
		else
		{
			doSend(recipient.gameObject);
		}
		
		if(DestroyOnTriggered)
		{
			Destroy (gameObject);
		}
	}
	
	void doSend(GameObject r)
	{
		// broadcast reaches the target and all of its children, while SendMessage reaches only the
		// target itself; positionAsArgument passes this trigger's position as the message
		// argument.
		if(broadcast)
		{
			if(positionAsArgument)
			{
				r.BroadcastMessage(message, transform.position);
			}
			else
			{
				r.BroadcastMessage (message);
			}
		}
		else
		{
			if(positionAsArgument)
			{
				r.SendMessage (message, transform.position);
			}
			else
			{
				r.SendMessage (message);
			}
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = new Color(0.4f, 0.8f, 0.2f);
		
		// The wire cube matches the object's local scale, which shows the trigger's extent in the
		// editor.
		Gizmos.DrawIcon(transform.position, "gizmo_trigger.png");
		
		Gizmos.DrawWireCube(transform.position, transform.localScale);
	}
	
	/// <summary>
	/// Private, so other objects can reach it only by message name.
	/// </summary>
	private void OnSetRecipient(Transform recipient)
	{
		this.recipient = recipient;
	}
}
