// Stand-in for the Unity engine (UnityEngine): coroutines (YieldInstruction, WaitForSeconds, Coroutine) and their scheduler.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	// Waits that much game time (Time.timeScale applies).
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// yield return: null (or anything else) waits a frame, WaitForSeconds waits game time.
	public sealed class Coroutine : YieldInstruction
	{
		internal static List<Coroutine> all = new List<Coroutine>();

		MonoBehaviour owner;
		string name;
		IEnumerator routine;
		bool done;
		int frame;
		double until;

		Coroutine() { }

		// Runs at once to the first yield, as in Unity.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, name = name, routine = routine };
			all.Add(co);
			co.Step();
			return co;
		}

		void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch { done = true; throw; }
			if (done) return;
			if (!more) { done = true; return; }
			frame = Time.frameCount;
			WaitForSeconds w = routine.Current as WaitForSeconds;
			until = w != null ? Time.T + w.seconds : 0;
		}

		// The frame's coroutine step: resumes those whose wait is over, drops those whose object is gone.
		internal static void RunAll()
		{
			foreach (Coroutine co in all.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				if (co.done || Time.frameCount <= co.frame || Time.T < co.until - 1e-5) continue;
				co.Step();
			}
			all.RemoveAll(c => c.done);
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in all)
				if ((object)co.owner == owner && (name == null || co.name == name)) co.done = true;
		}
	}
}
