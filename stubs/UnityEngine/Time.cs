// Stand-in for the Unity engine (UnityEngine): Time (game time advanced by Host.RunFrames).
using System;

namespace UnityEngine
{
	public static class Time
	{
		// Game time is summed in double, each step rounded to 7 places, so 0.02 steps stay exact.
		internal static double T, FT, levelStart;
		internal static bool inFixed;  // inside FixedUpdate: time and deltaTime are the fixed ones, as in Unity
		static float frameDelta = 0.02f;

		public static float time { get { return (float)(inFixed ? FT : T); } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float fixedTime { get { return (float)FT; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static float timeSinceLevelLoad { get { return (float)(T - levelStart); } }
		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			frameCount++;
			frameDelta = step * timeScale;
			T += Math.Round((double)step * timeScale, 7);
		}

		internal static void Reset()
		{
			T = FT = levelStart = 0;
			inFixed = false;
			frameDelta = 0.02f;
			fixedDeltaTime = 0.02f;
			timeScale = 1;
			frameCount = 0;
		}
	}
}
