using UnityEngine;

// The player's side for the tests: a fresh world, buttons pressed, time passing.
static class Play
{
	public static void Reset()
	{
		Host.Reset();
		Localization.SetLanguage("en");
		Scenes.Register();
	}

	public static void Press(string button)
	{
		Input.SetButton(button, true);
		Host.RunFrames(1);
		Input.SetButton(button, false);
		Host.RunFrames(1);
	}

	public static void Seconds(float seconds)
	{
		Host.RunFrames(Mathf.CeilToInt(seconds / 0.02f));
	}
}
