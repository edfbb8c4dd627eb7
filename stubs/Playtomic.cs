// Stand-in for Playtomic (web analytics service): logs each call, sends nothing.
using UnityEngine;

public static class Playtomic
{
	static void Record(string call)
	{
		Debug.Log("Playtomic: " + call);
	}

	public static void Initialize(int gameId, string guid, string apiKey)
	{
		Record(string.Format("Initialize({0}, {1}, {2})", gameId, guid, apiKey));
	}

	public static class Log
	{
		public static void View() { Record("View"); }
		public static void Play() { Record("Play"); }
		public static void CustomMetric(string name) { Record("CustomMetric(" + name + ")"); }
		public static void LevelCounterMetric(string name, int level) { Record(string.Format("LevelCounterMetric({0}, {1})", name, level)); }
		public static void LevelAverageMetric(string name, int level, double value) { Record(string.Format("LevelAverageMetric({0}, {1}, {2})", name, level, value)); }
		/// <summary>
		/// Only logged: this stub queues nothing, so there is nothing to send.
		/// </summary>
		public static void ForceSend() { Record("ForceSend"); }
	}
}
