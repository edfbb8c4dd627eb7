using UnityEngine;

public class LightFlicker : MonoBehaviour
{
	public float cycleLength = 1.0f;
	public AnimationCurve flicker;
	float initialIntensity, lastCycleStart;

	// Use this for initialization
	void Start()
	{
		Light torch = GetComponent<Light>();
		initialIntensity = torch.intensity;
	}

	// Update is called once per frame
	void Update()
	{
		// The curve is sampled from 0 to 1 over one cycle, and its result scales the starting
		// intensity.
		light.intensity = initialIntensity * flicker.Evaluate((Time.time-lastCycleStart)/cycleLength);
		// The cycle restarts only after it has gone past, so the curve can be sampled a little
		// above 1 first.
		if (Time.time-lastCycleStart > cycleLength)
		{
			lastCycleStart = Time.time;
		}
	}
}
