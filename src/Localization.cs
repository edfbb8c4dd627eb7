/*
 * Holds the string table for the current language and one for the fallback language, both loaded
 * from JSON files named localization_<code>.json. Get looks a key up in the current table, then in
 * the fallback table, and otherwise returns the key itself. TranslateScene and TryTranslate use an
 * object's current GUIText or TextMesh text as the key and replace it with the translation.
 * SetFont swaps fonts only for Russian.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Localization
{
	static Dictionary<string, string> data;
	/// <summary>
	/// Loaded only when a language other than the fallback is set; otherwise it stays null or keeps
	/// an earlier table.
	/// </summary>
	static Dictionary<string, string> fallbackData;
	
	public static string currentLanguage = "en";
	public static string fallbackLanguage = "en";
	
	public static void SetLanguage()
	{
		string storedValue = currentLanguage;
		SetLanguage(storedValue);
	}
	
	public static void SetLanguage(string code)
	{
		currentLanguage = code;
		string file = "";
		
		if (code != fallbackLanguage)
		{
			file = Utils.LoadJsonFromFile("localization_" + fallbackLanguage + ".json");
			fallbackData = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(file);
		}
		
		file = Utils.LoadJsonFromFile("localization_" + code + ".json");
		data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(file);
		
		Debug.Log(string.Format("successfully loaded localization for {0} entries: {1}", code, data.Count));
	}
	
	public static string Get(string key)
	{
		// The first lookup loads currentLanguage if no table is loaded yet.
		if (data == null)
		{
			SetLanguage();
		}
		
		try
		{
			return data[key];
		} catch (KeyNotFoundException) {
			try
			{
				return fallbackData[key];
			} catch {
				return key;
			}
		}
	}
	
	public static void TranslateScene()
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Localized");
		foreach (GameObject go in gos)
		{
			TryTranslate(go);
		}
	}
	
	public static void TryTranslate(GameObject gameObject)
	{		
		// GUIText takes priority over TextMesh, and its present text serves as the lookup key.
		if (gameObject.guiText != null)
		{
			TryTranslate(gameObject, gameObject.guiText.text);
		}
		else
		{
			TextMesh textMesh = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
			
			if (textMesh != null)
			{
				TryTranslate(gameObject, textMesh.text);
			}
		}
	}
	
	public static void TryTranslate(GameObject gameObject, string keyName)
	{
		TextMesh textMesh = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
		
		SetFont(gameObject);
		
		string translation = Get(keyName);
		if (gameObject.guiText != null)
		{
			gameObject.guiText.text = translation;
		}
		else if (textMesh != null)
		{
			textMesh.text = translation;
		}
	}
	
	public static void SetFont(GameObject gameObject)
	{
		TextMesh textMesh = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
		
		// Size becomes 32 when the font name contains "32" and is 18 otherwise; "_steel" is added
		// when the material name contains "teel". For example, a 32 font with a steel material
		// loads <name>32_ttf and <name>32_steel_mat from Resources/Fonts.
		if (currentLanguage == "ru")
		{
			string mat = string.Empty;
			string size = "18";
			
			if (gameObject.guiText != null)
			{
				if (gameObject.guiText.font.name.Contains("32"))
				{
					size = "32";
				}
				
				if (gameObject.guiText.material.name.Contains("teel"))
				{
					mat = "_steel";
				}
			}
			else if (textMesh != null)
			{
				if (textMesh.font.name.Contains("32"))
				{
					size = "32";
				}
				
				if (textMesh.renderer.sharedMaterial.name.Contains("teel"))
				{
					mat = "_steel";
				}
			}
			
			string name = "RuslanDisplay";
			
			Font font = Resources.Load(string.Format("Fonts/{0}{1}_ttf", name, size)) as Font;
			Material material = Resources.Load(string.Format("Fonts/{0}{1}{2}_mat", name, size, mat)) as Material;
			
			if (font == null)
			{
				Debug.LogError("can't load font!");
			}
			
			Debug.Log("Set font to "+font.name);
			
			if (gameObject.guiText != null)
			{
				gameObject.guiText.font = font;
				gameObject.guiText.material = material;
			}
			else if (textMesh != null)
			{
				textMesh.font = font;
				textMesh.renderer.sharedMaterial = material;
			}
		}
	}
}
