/*
 * Translates this object's text using key at Start. Through Localization, SetText sets the Russian
 * font and replaces the text with the translation of keyName.
 */
using UnityEngine;

[AddComponentMenu("Localization/Translator")]
public class Translator : MonoBehaviour
{
	public string key;
	
	void Start()
	{
		if (!string.IsNullOrEmpty(key))
		{
			SetText(key);
		}
	}
	
	public void SetText(string keyName)
	{
		if (Localization.currentLanguage == "ru")
		{
			Localization.SetFont(this.gameObject);
		}
		
		Localization.TryTranslate(this.gameObject, keyName);
	}
}
