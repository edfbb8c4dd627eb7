using UnityEngine;

/// <summary>
/// A meter of two values over one maximum (e.g. bloodlust and its fading part, revive charge).
/// </summary>
public class CompoundMeter : MonoBehaviour {
	public float maxValue = 1f;
	public float[] currentValues = new float[2];
}
