using System;
using System.IO;
using UnityEngine;

// The player's side for the tests: a fresh world, in a folder of its own when it saves, time passing
// (buttons and keys are pressed with the example's Program.Press and Program.Key).
static class Play
{
	public static void Reset()
	{
		Host.Reset();
		Localization.SetLanguage("en");
		Scenes.Register();
	}

	// A fresh world whose saves land in a temp folder: "../Save" beside "run", "./world_<seed>" inside it.
	public static void InTemp(Action test)
	{
		string old = Environment.CurrentDirectory;
		string tmp = Path.Combine(Path.GetTempPath(), "play_" + Guid.NewGuid());
		Directory.CreateDirectory(Path.Combine(tmp, "run"));
		try {
			Environment.CurrentDirectory = Path.Combine(tmp, "run");
			Reset();
			test();
		} finally {
			Environment.CurrentDirectory = old;
			Directory.Delete(tmp, true);
		}
	}

	public static void Seconds(float seconds)
	{
		Host.RunFrames(Mathf.CeilToInt(seconds / 0.02f));
	}
}
