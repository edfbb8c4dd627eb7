/*
 * Asset holding a character's four body colors and a skin name.
 */
using UnityEngine;

public class ColorSettings : ScriptableObject {
    public Color mainColor;
    public Color hairColor;
    public Color skinColor;
    public Color footColor;
    public string skinName = "Skin";
}
