// Stand-in for the Unity engine (UnityEngine): Application (level loading at the end of the frame, Quit).
namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		// Takes effect at the end of the frame; the index is the order given to Host.RegisterScenes.
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(Host.SceneName(index)); }
		public static void Quit() { Host.QuitRequested = true; }
		public static void DontDestroyOnLoad(Object target) { Object.DontDestroyOnLoad(target); }
	}
}
