/*
 * Picks the language from the inspector value, then the stored "language" preference, then "en".
 * It loads that language and then translates every Localized-tagged object.
 */
using UnityEngine;

[AddComponentMenu("Localization/Initializer")]
public class LocalizationInit : MonoBehaviour
{
	public string currentLanguage = "";
	
	void Start()
	{
		if (string.IsNullOrEmpty(currentLanguage))
		{
			currentLanguage = PlayerPrefs.GetString("language");
		}
		
		if (string.IsNullOrEmpty(currentLanguage))
		{
			currentLanguage = "en";
		}
		
		Localization.SetLanguage(currentLanguage);
		Localization.TranslateScene();
	}
}
