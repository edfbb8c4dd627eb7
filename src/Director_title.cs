using System;
using System.Collections;
using UnityEngine;


public class Director_title : MonoBehaviour
{	
	public Transform menuRoot;
	
	/** Root object in the hierarchy for all multiplayer elements. */
	public Transform multiplayerMenu;
	
	/** Name of the level to begin the game in */
	public string startLevel;
	
	/** Subtitle text under the main logo screen */
	public GUIText subtitle;
	
	/** "If you dare" - the speel that appears in the corner of the loading screen */
	public GUIText ifYouDare;
	
	public GUIText[] goldDisplay;
	
	/** Name of current game mode */
	private string gameMode = "single";
	
	/** Time to wait on the page before starting the game on its own */
	public float startTimeout;
	
	/** Cooldown counter. When this reaches zero, the game will autostart. */
	private float startCooldown;
	
	/** Root of the hierarchy for all the player models on the pedestals */
	public Transform pedestalRoot;
	
	public AudioClip joinSound;
	public AudioClip errorSound;
	
	public BlockMeter timerMeter;
	
	/** Persistent game settings */
	private GameSettings settings;
	
	/** Tell the game to go ahead with entering the first level */
	public bool enableTutorial = true;

	
	/** An overall player kill counter which is not currently saved to disk */
	private int persistentKills;
	
	public GUIText pressStart;
	
	public GUIText credits;
	
	private bool multiplayer;
	
	private bool startingGame;
	
	private bool musicDisabled;
	
	private bool lockedIn;
	
	private bool[] ready;
	
	public GUIToggleButton musicButton;
	
	public GUIToggleListButton languageButton;
	
	void Start()
	{
		Screen.showCursor = true;
		
		SetupLanguage();
		
		// Fixed at five entries; this array is not read anywhere in this class.
		ready = new bool[5];
		persistentKills = PlayerPrefs.GetInt("kills", 0);
		settings = GameSettings.GetSingleton();

		
		foreach(Transform t in pedestalRoot) {
			t.gameObject.SetActiveRecursively(false);
		}
		
		// The autostart countdown only starts running once at least one player is active.
		startCooldown = startTimeout;
		
		string[] adv = { "ANNIHILATION", "LEGENDS", "RECKONING", "ORIGINS", "FOREVER",
			"ADVENTURES", "APOCALYPSE", "SLAYERS FROM HELL", "CHAMPIONS",
			"BLOODSTORM", "BLOODBATH", "CRUSADE", "RETRIBUTION", "MURDER SIMULATOR",
			"JUDGMENT DAY", "HELL ON EARTH", "RESURRECTION" };
		string[] loc = { "", "", "IN HELL", "FROM HELL", "OF DEATH", "OF BLOOD" };
		string advString = adv[UnityEngine.Random.Range(0, adv.Length)];
		string locString = loc[UnityEngine.Random.Range(0, loc.Length)];
		
		foreach(GUIText g in goldDisplay) {
			Localization.SetFont(g.gameObject);
			g.text = string.Format(Localization.Get("title_gold"), 
				PlayerPrefs.GetInt("totalGold"));
		}
		
		
		StartCoroutine(SwitchDisplay());
		
		if(PlayerPrefs.GetInt("musicDisabled") == 1) {
			Debug.Log("Music disabled.");
			audio.Stop();
			
			// update toggle button
			musicButton.isToggled = false;
		}
		
		if(!Application.isEditor) {
			// Analytics run only in built players; the editor instead clears tutorial progress so
			// the tutorial can be replayed.
			Playtomic.Initialize(0, "YOUR_PLAYTOMIC_GUID", "YOUR_PLAYTOMIC_API_KEY");
			Playtomic.Log.View ();
			Debug.Log ("Playtomic initialized");
		} else {
			
			Debug.Log("Reset tutorial");
			PlayerPrefs.DeleteKey("TutorialComplete");
		}
		
		// The longsword is unlocked on every launch.
		PlayerPrefs.SetInt("unlocked_weapon_longsword", 1);
		
		// Makes sure at least depth 1 is always available to choose.
		if(PlayerPrefs.GetInt("unlocked_depth") < 1)
			PlayerPrefs.SetInt("unlocked_depth", 1);

	}
	
	
	void Update()
	{
		
		/* Wait for players to join. */
		bool[] active = settings.activePlayers;
		
		for(int i = 0; i < active.Length; i++) {
			// Joining from the pedestals only happens in coop or versus; single player never
			// enters this branch.
			if(multiplayer) {
				if(Input.GetButtonDown("Start_" + (i + 1)) || Input.GetButtonDown("Attack_" + (i + 1))) {
					settings.activePlayers[i] = true;
					
					Transform p = pedestalRoot.Find("Player" + (i + 1));
					p.gameObject.SetActiveRecursively(true);
					
					audio.PlayOneShot(joinSound);
					
					Transform menu = multiplayerMenu.Find("Player_" + (i + 1));
					
					menu.gameObject.SetActiveRecursively(false);
				}
			}
		}
		
		// lockedIn makes the depth menu open only once; after that the countdown neither runs nor
		// fires again.
		if(startCooldown <= 0 && !lockedIn) {
			lockedIn = true;
			menuRoot.BroadcastMessage("OnChooseMenu", "DepthMenu");
		} else {
			foreach(bool b in active) {
				if(b) {
					startCooldown -= Time.deltaTime;
					timerMeter.enabled = true;
					// Scales the remaining time onto the meter, e.g. 5 s left of 10 with 20 blocks
					// shows 10 blocks.
					timerMeter.SetBlocks( startCooldown * (timerMeter.maxBlocks / startTimeout) );
					break;
				}
			}
		}
		
		if(Input.GetButtonDown("Quit") || Input.GetKey(KeyCode.Escape)) {
			Application.Quit();
		}
		
		if(Utils.GetSelectButtonDown()) {
			// Select only returns to the menu while the attract text or the credits are showing.
			if(ifYouDare.gameObject.active || credits.gameObject.active) {
				OnShowMenu();
			}
		}
	}
	
	public void SetupLanguage() {
		string fileName = PlayerPrefs.GetString("language");
		
		if(!string.IsNullOrEmpty(fileName)) {
			Localization.SetLanguage(fileName);
			
			
			// Matches the saved language against the button's arguments so the button shows the
			// right flag; an unknown code leaves the button unchanged.
			for(int i=0; i < languageButton.arguments.Length; i++) {
				if(fileName == languageButton.arguments[i]) {
					languageButton.currentTexture = i;
					languageButton.guiTexture.texture = languageButton.textures[i];
					break;
				}
			}
		}
	}
	
	public void OnShowMenu() {
		menuRoot.SendMessage("OnChooseMenu", "MainMenu");
		ifYouDare.gameObject.active = false;
		credits.gameObject.SetActiveRecursively(false);
		// The cycle restarts itself by name, so all coroutines are stopped to make sure it ends.
		StopCoroutine("SwitchDisplay");
		StopAllCoroutines();
	}
	
	public void SetGameType(string gameType) {
		gameMode = gameType;
		
		if(gameType == "coop" || gameType == "versus") {
			multiplayer = true;
		}
				
	}
	
	/*** Start the game at the depth given as text. */
	public void OnBeginPlay(string depthString) {
		// Throws if the text is not a whole number.
		OnBeginPlay(int.Parse(depthString));
		
	}
	
	/*** Start the game at the given depth. */
	public void OnBeginPlay(int depth)
	{
		// Guards against a second press starting the game twice during the level load.
		if(startingGame) {
			return;
		}
		startingGame = true;
		
		Debug.Log("game mode is " + gameMode);
		
		if(gameMode == "single") {
			settings.activePlayers[0] = true;
			settings.singlePlayer = true;
		} else {
		
			if(gameMode == "versus") {
				// Versus goes straight to its arena, with no gold cost and no depth setup.
				Application.LoadLevel("6_asgard");
				return;
			} else {
				settings.singlePlayer = false;
			}
		}
		
		// The settings object has to survive the scene change so the next level can read the
		// chosen depth and players.
		Application.DontDestroyOnLoad(settings.gameObject);
		
		/* send playtomic event to track depth */
		if(!Application.isEditor)
			Playtomic.Log.Play();
		
		
		int cost = Utils.GetDepthCost(depth);
		int gold = PlayerPrefs.GetInt("totalGold");
		
		// If the player cannot afford the depth, only the error sound plays and startingGame is
		// cleared, so another depth can still be chosen.
		if(cost <= gold) {
			// spend money
			int newGold = gold - Utils.GetDepthCost(depth);
			PlayerPrefs.SetInt("totalGold", newGold);
			
			Debug.LogWarning("Spent money: " + cost + " - new total: " + newGold);
			
			// set game settings
			settings.dungeonLevel = depth;
			
			for(int i=0; i < settings.playerWeaponNames.Length; i++) {
				settings.playerWeaponNames[i] = Utils.GetDefaultWeaponNameAtDepth(depth);
			}
			
			
			
			// go
			
			if(PlayerPrefs.HasKey("TutorialComplete") || !enableTutorial || depth > 1) {
				Application.LoadLevel(startLevel);
			} else {
				Application.LoadLevel("3_tutorialgard");
			}
		} else {
			audio.PlayOneShot(errorSound);
			startingGame = false;
		}
	}
	
	private IEnumerator SwitchDisplay()
	{
		float delay = 10f;
		
		yield return new WaitForSeconds(delay);
		pressStart.gameObject.active = false;
		credits.gameObject.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(delay);
		pressStart.gameObject.active = true;
		credits.gameObject.active = false;
		pressStart.SendMessage("Start");
		
		// Calls itself again so the press-start and credits text keep alternating every 10 seconds
		// for as long as the scene runs.
		StartCoroutine("SwitchDisplay");
	}
	
	public void OnToggleMusic() {
		if(audio.isPlaying) {
			audio.Stop();
			PlayerPrefs.SetInt("musicDisabled", 1);
			settings.musicDisabled = true;
			musicDisabled = true;
		} else {
			audio.Play();
			PlayerPrefs.SetInt("musicDisabled", 0);
			settings.musicDisabled = false;
			musicDisabled = false;
		}
	}
	
	public void OnChangeLanguage(string code) {
		Localization.SetLanguage(code);
		PlayerPrefs.SetString("language", code);
		
		// Reloads the first scene so every text gets rebuilt in the new language.
		Application.LoadLevel(0);
	}
}
