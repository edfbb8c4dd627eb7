/*
 * Reveals text one character per tick until all of it shows, either from the text array (each
 * entry gets a trailing newline) or, when the array is empty, from the guiText's existing text.
 */
using UnityEngine;

public class TextTicker : MonoBehaviour 
{
	public float tickRate = 0.1f;
	public string[] text;
	
	private string fullText;
	private float lastTick;
	private int ticks;
	
	public float TotalTime
	{
		get
		{
			int charCount = 0;
			foreach(string s in text)
			{
				charCount += s.Length;
			}
			
			// Only the array's characters are counted, not the added newlines: {"ab","cde"} at 0.1
			// gives 0.5 seconds, though seven characters are revealed.
			return tickRate * charCount;
		}
	}
	
	public bool Finished
	{
		get { return ticks >= fullText.Length; }
	}
	
	// Use this for initialization
	void Start () 
	{
		if(text.Length <= 0)
		{
			fullText = guiText.text;
		}
		else
		{
			fullText = string.Empty;
			foreach(string s in text)
			{
				fullText += s + "\n";
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.time - lastTick > tickRate)
		{
			lastTick = Time.time;
			ticks ++;
			// The bound keeps Substring inside the text once ticks passes its length.
			if(ticks <= fullText.Length)
				guiText.text = fullText.Substring(0, ticks);
		}
	}
	
	public void Skip()
	{
		ticks = fullText.Length;
		guiText.text = fullText;
	}
}
