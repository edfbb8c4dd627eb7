/*
 * Lets a Player-tagged dude revive a downed player. Start adds a flickering localized "HELP!"
 * label. Grabbing shows the player ghost and a revive meter. Each OnCharge call adds frame time,
 * and once charge reaches timeLimit the Director respawns the player at the corpse. Ending the
 * grab resets the charge and hides the ghost.
 */
using UnityEngine;

public class PlayerCorpse : MonoBehaviour
{
	public int playerNum = 1;
	public Color playerColor = Color.white;
	/// <summary>
	/// Seconds of charging needed; also the meter's maximum.
	/// </summary>
	float timeLimit = 3f;
	public float charge;
	public GameObject playerGhost;
	private Dude reviver;
	private CompoundMeter reviveMeter;
	
	void Start()
	{
		GameObject label_root = Resources.Load("3dLabel") as GameObject;
		GameObject label = Instantiate(label_root, this.transform.position, this.transform.rotation) as GameObject;
		
		label.transform.parent = this.transform;
		label.transform.localPosition = Vector3.up;
		
		Flicker flick = label.AddComponent<Flicker>();
		flick.timeOn = 0.8f;
		flick.timeOff = 0.2f;
		
		TextMesh textMesh = label.GetComponent<TextMesh>();
		textMesh.text = Localization.Get("HELP!");
		
		// A trigger sphere is added only when the corpse has no collider of its own.
		if (this.collider == null)
		{
			SphereCollider trigger = this.gameObject.AddComponent<SphereCollider>();
			trigger.isTrigger = true;
		}
	}
	
	void OnGrabbed(Dude guy)
	{
		if (guy.gameObject.CompareTag("Player"))
		{
			guy.SendMessage("OnGrabSuccess", this.gameObject);
			reviver = guy;
			if (!playerGhost.activeInHierarchy)
			{
				playerGhost.transform.position = this.transform.position + Vector3.up * 0.5f;
				playerGhost.SetActiveRecursively(true);
				
				// The meter is looked up once and kept, so later grabs reuse it.
				if (reviveMeter == null)
				{
					reviveMeter = playerGhost.GetComponentInChildren<CompoundMeter>();
					
					reviveMeter.gameObject.SetActiveRecursively(true);
					reviveMeter.maxValue = timeLimit;
				}
			}
		}
	}
	
	void OnGrabEnd()
	{
		charge = 0;
		playerGhost.SetActiveRecursively(false);
		reviveMeter.gameObject.SetActiveRecursively(false);
	}
	
	void OnCharge()
	{
		// If OnCharge runs once per frame, the 3 second limit takes about 180 calls at 60 fps.
		charge += Time.deltaTime;
		
		if (charge >= timeLimit)
		{
			Revive();
		}
		
		reviveMeter.currentValues = new float[] {charge, 0};
	}
	
	void Revive()
	{
		Vector3 reviveLoc = this.transform.position;
		reviveLoc.y = 0.5f;
		
		Director.GetSingleton().RespawnPlayer(playerNum, reviveLoc);
		
		OnGrabEnd();
		reviver.gameObject.SendMessage("OnGrabEnd");
		// Destroys only this component; the corpse GameObject itself remains.
		Destroy(this);
	}
}
