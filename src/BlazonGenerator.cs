/*
 * Builds a random heraldic blazon on start. It picks a neutral and a primary color, draws a third
 * color from all the others, picks a field and a charge texture, and hands them to the sibling
 * Blazon to render.
 */
using UnityEngine;

public class BlazonGenerator : MonoBehaviour {
    public Color[] possibleNeutrals;
    public Color[] possibleColors;
    public Texture2D[] possibleFields;
    public Texture2D[] possibleCharges;
    public string blazonBasePath = "blazon/";
    
    private Color neutral;
    private Color primary;
    
    private void Start() {
        neutral = possibleNeutrals[Random.Range(0, possibleNeutrals.Length)];
        primary = possibleColors[Random.Range(0, possibleColors.Length)];
        
        // find our secondary colors
        var secondary = new System.Collections.Generic.List<Color>();
        // Colors are compared by value, so any duplicate of the chosen neutral or primary is left
        // out too; the pool needs at least one remaining entry.
        foreach (Color n in possibleNeutrals) {
            if (n != neutral) {
                secondary.Add(n);
            }
        }
        foreach (Color c in possibleColors) {
            if (c != primary) {
                secondary.Add(c);
            }
        }
        Color newColor = secondary[Random.Range(0, secondary.Count)];
        
        Blazon blazon = gameObject.GetComponent(typeof(Blazon)) as Blazon;
        blazon.teamColors = new Color[] { neutral, primary, newColor};
        blazon.teamTextures[1] = possibleFields[Random.Range(0, possibleFields.Length)];
        blazon.teamTextures[2] = possibleCharges[Random.Range(0, possibleCharges.Length)];
        blazon.SetBlazon(blazon.MakeTexture());
    }
}
