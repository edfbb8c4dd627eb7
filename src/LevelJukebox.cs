/*
 * Plays the music for the Director's dungeon level: level 1 uses the first name, and deeper levels
 * reuse the last one. For example, 3 names at level 5 give selector 3 and index 2.
 */
using UnityEngine;

[AddComponentMenu("DudeWorld/Dungeons/Dungeon Jukebox")]
public class LevelJukebox : MonoBehaviour
{
	public string[] levelMusicNames;
	
	public void PickLevelMusic()
	{
		int level = Director.GetSingleton().dungeonLevel;
		int selector = Mathf.Min(level, levelMusicNames.Length);
		
		// A stored musicDisabled of 1 stops playback, whatever the level is.
		if (PlayerPrefs.GetInt("musicDisabled") == 1)
		{
			Debug.Log("Music disabled.");
			audio.Stop();
		}
		else if (selector > 0)
		{
			Debug.Log("picking music "+(selector-1));
			AudioClip clip = Resources.Load(string.Format("Music/{0}", levelMusicNames[selector-1])) as AudioClip;
			audio.clip = clip;
			audio.Play();
		}
		else
		{
			Debug.Log("No music available for this dungeon level!");
		}
	}
}
