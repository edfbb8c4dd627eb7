using UnityEngine;
using System;

/// <summary>
/// The overworld's clock; a light on this object turns with the hour of day.
/// </summary>
public class DayNightCycle : MonoBehaviour {
	public DateTime gameTime;

	// moves the clock on; OnTick(0) only applies the time to the light
	public void OnTick(float seconds) {
		gameTime = gameTime.AddSeconds(seconds);
		if(light != null)
			light.transform.rotation = Quaternion.Euler((float)gameTime.TimeOfDay.TotalHours * 15f - 90f, 30f, 0);
	}
}
