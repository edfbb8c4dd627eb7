// Stand-in for iTween (tweening library): only MoveTo, which moves an object to a point over a time.
using UnityEngine;

public static class iTween
{
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Mover mover = target.AddComponent<Mover>();
		mover.from = target.transform.position;
		mover.to = position;
		mover.duration = time;
	}

	// Lerps its object's position each frame and removes itself on arrival.
	class Mover : MonoBehaviour
	{
		public Vector3 from, to;
		public float duration, elapsed;

		void Update()
		{
			elapsed += Time.deltaTime;
			float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
			transform.position = Vector3.Lerp(from, to, t);
			if (t >= 1f)
			{
				Destroy(this);
			}
		}
	}
}
