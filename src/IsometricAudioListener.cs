/*
 * Each frame, places this audio listener at a target's position plus offset, turned like a
 * reference transform. Start falls back to the Player-tagged object and the main camera when
 * either is unassigned.
 */
using UnityEngine;

public class IsometricAudioListener : MonoBehaviour
{
	public Transform listenerPosition;
	public Transform listenerRotation;
	
	public Vector3 offset = Vector3.zero;
	
	void Start()
	{
		if (listenerPosition == null)
		{
			listenerPosition = GameObject.FindGameObjectWithTag("Player").transform;
		}
		
		if (listenerRotation == null)
		{
			listenerRotation = Camera.main.transform;
		}
	}
	
	void Update()
	{
		this.transform.position = listenerPosition.position + offset;
		this.transform.rotation = listenerRotation.rotation;
	}
}
