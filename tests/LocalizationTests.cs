/*
 * Runs LocalizationInit for one frame over objects tagged Localized and over a Translator, first
 * in the default English and then in Russian, and checks the text, font and material each ends up
 * with. Parallel runs are switched off for the assembly, because these tests reset one shared host
 * and a static language.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalizationTests
{
	/// <summary>
	/// The key serves as both name and starting text. A TextMesh gets a font plus a renderer
	/// material, and a GUIText holds both itself, so the Russian run can show each placeholder
	/// being swapped.
	/// </summary>
	static GameObject Localized(string key, bool textMesh)
	{
		GameObject go = new GameObject(key);
		go.tag = "Localized";
		if (textMesh) {
			TextMesh tm = go.AddComponent<TextMesh>();
			tm.text = key;
			tm.font = new Font { name = "Title32" };
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "SteelText" };
		} else {
			GUIText gt = go.AddComponent<GUIText>();
			gt.text = key;
			gt.font = new Font { name = "Body18" };
			gt.material = new Material { name = "Body18_mat" };
		}
		return go;
	}

	[Fact]
	public void LocalizationInitTranslatesTheSceneInEnglishAndRussian()
	{
		Host.Reset();
		new GameObject("init").AddComponent<LocalizationInit>();
		GameObject depth = Localized("depth", false);
		GameObject help = Localized("HELP!", true);
		Host.RunFrames(1);
		Assert.Equal("Depth", depth.guiText.text);
		Assert.Equal(Localization.Get("HELP!"), help.GetComponent<TextMesh>().text);

		// A fresh host drops the English objects, and the language is set on the init component
		// before any frame runs.
		Host.Reset();
		new GameObject("init").AddComponent<LocalizationInit>().currentLanguage = "ru";
		depth = Localized("depth", false);
		help = Localized("HELP!", true);
		GameObject sword = Localized("greatsword", false);
		GameObject unknown = Localized("no_such_key", false);
		Translator translator = new GameObject("translated").AddComponent<Translator>();
		translator.gameObject.AddComponent<GUIText>().font = new Font { name = "Body18" };
		translator.guiText.material = new Material { name = "m" };
		translator.key = "floor_complete";
		Host.RunFrames(1);

		Assert.NotEqual("Depth", depth.guiText.text);
		// Matches any Cyrillic letter, so it holds whatever the exact Russian wording is.
		Assert.Matches("[А-Яа-я]", depth.guiText.text);
		Assert.Equal("RuslanDisplay18_ttf", depth.guiText.font.name);
		Assert.Equal("RuslanDisplay32_ttf", help.GetComponent<TextMesh>().font.name);
		Assert.Equal("RuslanDisplay32_steel_mat", help.renderer.sharedMaterial.name);
		Assert.Matches("[А-Яа-я]", translator.guiText.text);
		// A key missing in Russian falls back to English, one missing in both shows the key.
		Assert.Equal("Greatsword", sword.guiText.text);
		Assert.Equal("no_such_key", unknown.guiText.text);
		// Restores English in the static language so later tests start from it.
		Localization.SetLanguage("en");
	}
}
