/*
 * Destroys its children and itself when a broadcast side-room angle equals requiredInput. In the
 * editor it draws a blue wire box the size of localScale.
 */
using UnityEngine;

public class ProcgenSubtractor : MonoBehaviour
{
	public float requiredInput;
	public void OnAddSideRoom(float roomRot)
	{
		if (roomRot == requiredInput)
		{
			foreach (Transform child in this.transform)
			{
				Destroy(child.gameObject);
				Destroy(this.gameObject);
			}
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = new Color(0.2f, 0.2f, 0.8f);
        
        Gizmos.DrawIcon(transform.position, "gizmo_trigger.png");
        
        Gizmos.DrawWireCube(transform.position, transform.localScale);
	}
}
