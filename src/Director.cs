/*
 * Runs a dungeon floor. It finds the HUD and spawn markers in the scene, reads or creates the
 * shared GameSettings, and places each joined player with a weapon, keeping an inactive copy of
 * every player for later respawns. Each frame it handles pause and quit input, pulls stray players
 * back to the camera centre and lets idle controllers join, while FixedUpdate counts down revive
 * timers. Death, kill and level-complete messages drive the gates, corpses, ghosts, game over and
 * the reload into the next floor, with gold, kills and unlocked depth saved in PlayerPrefs. Only
 * one instance survives Awake, and GetSingleton returns it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//http://unity3d.com/support/documentation/ScriptReference/AddComponentMenu.html?from=Components-Scripts%255B1%255D.html
[AddComponentMenu("DudeWorld/Dungeons/Dungeon Director")]
public class Director : MonoBehaviour {
	
	public GameObject GUIPrefab;
	public GameObject gameOverMenuPrefab;

	public Transform playerGUI;
	public Transform gameOverText;
	public Transform pausedText;
	public Transform levelCompleteText;
	
	public Transform playerStart;
	/// <summary>
	/// Indexed from 0, so entry i-1 belongs to player i. SetupPlayers replaces it with the array
	/// held by GameSettings.
	/// </summary>
	public bool[] activePlayers;
	public GameObject playerPrefab;
	public GameObject respawnBoomPrefab;
	
	public int lives = 4;
	public int maxLives = 4;
	public float respawnCooldown = 5;
	public float respawnPenalty = 3;
	
	public bool arcade {
		get;
		private set;
	}

	public bool arcadeTwoButtons {
		get;
		private set;
	}


	public int dungeonLevel = 1;
	/// <summary>
	/// playerDudes is indexed from 0 (player i at i-1). The private per-player arrays below are
	/// indexed by player number 1 to 4.
	/// </summary>
	public Dude[] playerDudes = new Dude[5];
	private GameObject[] playerClones = new GameObject[5];
	private GameObject[] playerGhosts = new GameObject[5];
	private GameObject[] playerWeapons = new GameObject[5];
	private Transform[] playerCorpses = new Transform[5];
	private string[] playerWeaponNames = new string[5];
	/// <summary>
	/// -999.9 means no revive is pending. FixedUpdate counts positive values down and revives the
	/// player once the value is at or below zero but still above -999.
	/// </summary>
	private float[] respawnTimer = new float[5];
	private GUIText[] respawnText = new GUIText[5];
	
	public bool gameOver = false;
	public int tokens = 0;
	private int tokenLimit = 30;
	public AudioClip gameOverSound;
	public AudioClip levelCompleteSound;
	public AudioClip errorSound;
	
	private GameSettings settings;
	private SmoothCoOpFollow cameraScript;
	private bool newLevelSetup = false;  // did we already setup to begin the level?
	private string dungeonName;

	/// <summary>
	/// When false, clearing a floor never raises the saved unlocked_depth.
	/// </summary>
	private bool unlocks = true;
	
	/// <summary>
	/// Captured in Start. doLevelComplete restores respawnCooldown to this value.
	/// </summary>
	private float baseRespawnCooldown;
	
	/// <summary>
	/// Distance from the camera centre, in world units, past which Update teleports a player back.
	/// </summary>
	private float maxStrayDist = 10.0f;

	private float starttime = 0;

	// tracking, saving and unlocking cross-game progress stuff
	private int kills  = 0;
	private int levelKills  = 0;

	private string singleplayerName;

	// place for a global handle to the game director, to get around unity not allowing
	// multiple directors in the same scene.
	private static Director singleton;

	/// <summary>
	/// Searches the scene for EnemyMob-tagged objects on every read.
	/// </summary>
	public int enemiesPresent {
		get {
			var enemies = GameObject.FindGameObjectsWithTag("EnemyMob");
			return enemies.Length;
		}
	}

	/// <summary>
	/// Kills banked from earlier floors plus kills on the current floor. OnLevelComplete folds the
	/// sum into kills.
	/// </summary>
	public int totalKills {
		get {
			return this.kills + levelKills;
		}
	}

	/// <summary>
	/// Same length and order as playerDudes, with null wherever no dude is set.
	/// </summary>
	public GameObject[] playerGameObjects {
		get {
			GameObject[] arr = new GameObject[playerDudes.Length];
			for (int i = 0; i < playerDudes.Length; i++) {
				Dude d = playerDudes[i];
				if (d != null) {
					arr[i] = d.gameObject;
				}
			}
			return arr;
		}
	}

	/// <summary>
	/// False until Start has obtained settings.
	/// </summary>
	public bool isSinglePlayer {
		get {
			return settings != null && settings.singlePlayer;
		}
	}
		
	/// <summary>
	/// The first Director to wake becomes the singleton, and any later one destroys its whole
	/// GameObject. So a director carried over by DontDestroyOnLoad wins over the copy placed in the
	/// reloaded scene.
	/// </summary>
	void Awake () {
		if (Director.singleton && Director.singleton != this) {
			Debug.Log("Director already exists! Destroying myself!");
			Destroy(this.gameObject);
			return;
		}
		Director.singleton = this;
	}

	public static Director GetSingleton() {
		return Director.singleton;
	}

	// Initialization
	void Start () {
		// Another director exists, leave setup to it.
		if (Director.singleton && Director.singleton != this) {
			return;
		}

		Screen.showCursor = false;
		
		arcade = false;
		arcadeTwoButtons = false;
		
		// Start runs again on each reloaded floor, so this re-reads respawnCooldown after
		// doLevelComplete has reset it to this value.
		baseRespawnCooldown = this.respawnCooldown;
		CombatSettings.Init();
		
		// The GUI prefab must contain objects named PlayerGUI, GameoverText, PausedText and
		// LevelCompleteText, and the scene must contain a PlayerStart. If one is missing,
		// GameObject.Find returns null and the .transform reads below throw.
		Instantiate(GUIPrefab, Vector3.zero, Quaternion.identity);
		
		playerGUI = GameObject.Find("PlayerGUI").transform;
		playerStart = GameObject.Find("PlayerStart").transform;
		gameOverText =  GameObject.Find("GameoverText").transform;
		pausedText =  GameObject.Find("PausedText").transform;
		levelCompleteText =  GameObject.Find("LevelCompleteText").transform;
		
		cameraScript = (SmoothCoOpFollow)FindObjectOfType(typeof(SmoothCoOpFollow));
		
		gameOverText.gameObject.SetActiveRecursively(false);
		pausedText.gameObject.SetActiveRecursively(false);
		levelCompleteText.gameObject.active = false;

		if (this.dungeonLevel > 1) {
			Destroy(GameObject.Find("Debug_swords"));
		}

		settings = GameSettings.GetSingleton();
		// With no GameSettings present, one is built from this director's inspector arrays, and
		// its Awake is also called directly here.
		if (settings == null) {
			GameObject gs = new GameObject();
			gs.name = "GameSettings";
			GameSettings setts = gs.AddComponent(typeof(GameSettings)) as GameSettings;
			setts.activePlayers = this.activePlayers;
			setts.playerWeaponNames = this.playerWeaponNames;
			setts.Awake();
			settings = setts;
		}
		
		// The floor is the larger of the inspector value and the depth carried in settings. For
		// example, inspector 1 and settings 3 give floor 3.
		if (settings.dungeonLevel > this.dungeonLevel) {
			this.dungeonLevel = settings.dungeonLevel;
		}
		
		// AddTokens(0) only redraws the gold counter.
		SetupPlayers(4);
		AddTokens(0);
		
		DungeonRenderer r = GetComponent(typeof(DungeonRenderer)) as DungeonRenderer;
		if (r != null) {
			r.Render();
		}
		gameObject.SendMessage("PickLevelMusic", SendMessageOptions.DontRequireReceiver);
		
		Localization.TranslateScene();
		
		// Marks setup done, so FixedUpdate does not call Start again until a level change clears
		// this flag.
		newLevelSetup = true;
	}
	
	private GameObject GetWeaponPrefab(string weaponName) {
		return Resources.Load("MeleeWeapons/"+weaponName) as GameObject;
	}
	
	/// <summary>
	/// Expects PlayerStart to hold children Dude_P1 to Dude_P4, with optional Ghost_P1 to Ghost_P4.
	/// PlayerGUI must hold status_P and respawn_P texts for each player who has a Dude. The loop
	/// covers players 1 to 4 whatever totalPlayers is.
	/// </summary>
	private void SetupPlayers(int totalPlayers) {
		if (settings != null) {
			this.activePlayers = settings.activePlayers;
			this.playerWeaponNames = settings.playerWeaponNames;
		}

		// Make battles harder ig far in...
		if (this.dungeonLevel >= 5) {
			SwordzPlayer.simultaneousAttackers = 3;
		}

		for (int i = 1; i <= 4; i++) {
			var statusText = this.playerGUI.Find("status_P"+i);
			var respawnText = this.playerGUI.Find("respawn_P"+i);
			var playerP = playerStart.Find("Dude_P"+i);
			var ghostP = playerStart.Find("Ghost_P"+i);
			
			// Weapon names are filled for every slot before the Dude check, so every slot ends up
			// with a default weapon name for the current depth.
			if (string.IsNullOrEmpty(this.playerWeaponNames[i])) {
				this.playerWeaponNames[i] = Utils.GetDefaultWeaponNameAtDepth(this.dungeonLevel);
			}

			if (playerP == null) {
				continue;
			}
			
			this.respawnText[i]= respawnText.guiText;
			this.respawnTimer[i]= -999.9f;
			if (ghostP != null) {
				playerGhosts[i] = ghostP.gameObject;
				ghostP.gameObject.SetActiveRecursively(false);
			}

			// The clone is taken before any weapon is equipped and is kept inactive. RespawnPlayer
			// later activates it as this player's next body.
			GameObject clone = (GameObject) Instantiate(playerP.gameObject, Vector3.zero, Quaternion.identity);
			clone.SetActiveRecursively(false);
			this.playerClones[i] = clone;

			Localization.SetFont(this.respawnText[i].gameObject);
			Localization.SetFont(statusText.gameObject);

			statusText.guiText.text = String.Format(Localization.Get("slayer"), i);
			this.respawnText[i].guiText.text = Localization.Get("press_start_to_join");
				
			// An absent player's body and status text are removed, but their respawn text keeps
			// showing the join prompt.
			if (!activePlayers[i - 1]) {
				statusText.gameObject.active = false;

				Destroy(playerP.gameObject);
			} else {
				this.respawnText[i].gameObject.SetActiveRecursively(false);
				playerDudes[i - 1] = playerP.GetComponent(typeof(Dude)) as Dude;

				GameObject swordPrefab = GetWeaponPrefab(playerWeaponNames[i]); 
				
				if (swordPrefab != null) {
					var swordzDude = playerP.GetComponent(typeof(SwordzDude)) as SwordzDude;
					// Make sure spawns start with the right weapon!
					swordzDude.startingWeaponPrefab = swordPrefab;
					swordzDude.EquipWeaponPrefab(swordPrefab);
					Debug.Log("Thy sweord! Equipping player "+i+" with "+swordPrefab.name);
				} 
			}
		}	
		
		if (isSinglePlayer) {
			SetupSingleplayer();
		}
		
		// Detaching comes last so every Find on PlayerStart above still sees the children.
		// Afterwards dudes and ghosts sit at the scene root.
		playerStart.DetachChildren();
	}
	
	/// <summary>
	/// Counts only the first four entries of activePlayers.
	/// </summary>
	public int totalActivePlayers {
		get {
			int total = 0;
			for (int i = 0; i < 4; i++) {
				if (activePlayers[i]) {
					total++;
				}
			}
			return total;
		}
	}

	// just a little cheat/hack to make the game easier to play in singleplayer
	private void SetupSingleplayer() {
		Debug.Log("Singleplayer activated!");

		SwordzPlayer splayer = (playerDudes[0].GetComponent<SwordzPlayer>());
		DudeController dc = (playerDudes[0].GetComponent<DudeController>());
		Damageable dmg = playerDudes[0].GetComponent<Damageable>();
		// Player 1 gets 50 maximum health and is topped up to it. Both control components are set
		// to humanPlayer 0, and mouse controls are switched on.
		dmg.maxHealth = 50;
		dmg.AddHealth(dmg.maxHealth);
		splayer.humanPlayer = 0;
		splayer.mouseControls = true;
		
		dc.humanPlayer = 0;

		Screen.showCursor = true;
	
		// The name is drawn once from the male list in cultures_base.json. It is kept on later
		// floors because the director survives reloads and the null check skips the draw.
		if (this.singleplayerName == null) {
			Culture culture = Culture.fromFile("cultures_base.json");
			singleplayerName = String.Format("{0}",culture.male[UnityEngine.Random.Range(0, culture.male.Count)]);
		}
		var statusText = this.playerGUI.Find("status_P1"); // HUD element
		statusText.guiText.text = singleplayerName; // HUD element
		
		for (int i = 2; i <= 4; i++) { // HUD element x 3
			var respawnText = this.playerGUI.Find("respawn_P"+i);
			if (respawnText != null) {
				respawnText.gameObject.SetActiveRecursively(false);
			}
		}
		
		// HACK
		this.cameraScript.offset *= 0.8f;
		
	}
	
	/// <summary>
	/// Ghosts spawn at the camera's current centre.
	/// </summary>
	private Vector3 GetRespawnPoint() {		
		Vector3 p = cameraScript.center;
		
		
		return p;
	}
		
	public void RespawnPlayerAtGhost(int i) {
		this.RespawnPlayer(i, playerGhosts[i].transform.position);
	}
		
	/// <summary>
	/// i is the player number, 1 to 4. The stored clone becomes the new body, but first a fresh
	/// inactive copy is made from it before it is moved or activated. That way the next respawn
	/// starts from an untouched template.
	/// </summary>
	public void RespawnPlayer(int i, Vector3 respawnPoint) {
		GameObject clone = this.playerClones[i];
		
		// Make a new clone for next time!
		GameObject newClone = (GameObject)Instantiate(clone, Vector3.zero, Quaternion.identity);
		newClone.SetActiveRecursively(false);
		playerClones[i] = newClone;
		
		Dude dood = clone.GetComponent<Dude>();
		SwordzPlayer sp = clone.GetComponent<SwordzPlayer>();
		SwordzDude sd = clone.GetComponent<SwordzDude>();
		clone.transform.position = respawnPoint;
		clone.gameObject.SetActiveRecursively(true);
		sp.lifeMeter.gameObject.SetActiveRecursively(true);
		
		// Overwrite the sword
		if (playerCorpses[i] != null) {
			// A corpse left by OnPlayerDeath passes its weapon on. The instance name loses the
			// "(Clone)" suffix that Instantiate adds, so Axe(Clone) becomes Axe, which is loaded
			// from Resources/MeleeWeapons and remembered for this player. The corpse is then
			// destroyed.
			MeleeWeapon weapon = this.playerCorpses[i].GetComponentInChildren<MeleeWeapon>();
			string swordName = weapon.gameObject.name;
			swordName = swordName.Replace("(Clone)", String.Empty);
			this.playerWeaponNames[i] = swordName;


			sd.startingWeaponPrefab = GetWeaponPrefab(swordName);
			
			Destroy(this.playerCorpses[i].gameObject);
		}
		
		// Still no weapon? Apply the one from our list.
		if (sd.startingWeaponPrefab == null) {
			sd.startingWeaponPrefab = GetWeaponPrefab(this.playerWeaponNames[i]);
		}

		// Spawn boom
		GameObject boom = (GameObject) Instantiate(this.respawnBoomPrefab, clone.transform.position, Quaternion.identity);
		Physics.IgnoreCollision(clone.collider, boom.collider);


		// Track in GUI
		cameraScript.targets[i - 1] = clone.transform;
		// Camera targets are indexed from 0, but the respawn text is indexed by player number.
		this.respawnText[i].gameObject.SetActiveRecursively(false);

		// Track in Director
		playerDudes[i - 1] = dood;
		// Mid-game joins also come through here, so the slot is marked active.
		activePlayers[i - 1] = true;
		
		Damageable dmg = clone.GetComponent<Damageable>();
		// Lowers health by maxHealth - 10, then sends doInvincible with 1.0. For example, from a
		// full 50 the change is -40, leaving 10 health.
		int add = -(dmg.maxHealth - 10);
		dmg.AddHealth(add);
		Debug.Log("hurt is: " +add + "  health is : " + dmg.Health);
		dmg.SendMessage("doInvincible",1.0f);
	}
	
	//
	//
	// Update is called once per cycle of game execution
	//
	//
	void Update () {
		// Quit, Escape, or Start on any active player's pad quits in arcade mode. Otherwise it
		// toggles pause, treating a timeScale of 0 as paused.
		if (Input.GetButtonDown("Quit") || Input.GetKeyDown(KeyCode.Escape) || GetAnyStartDown()) {
			if (arcade) {
				OnQuit();
			} else {
				if (Time.timeScale == 0) {
					OnUnPause();
				} else {
					OnPause();
				}
			}
		}
			
		// F2 quits only while the game is paused.
		if (Time.timeScale == 0 && Input.GetKeyDown(KeyCode.F2)) {
			OnQuit();
		}
		
		// Sanity checks for players going off screen
		for (int i = 1; i <= 4; i++) {
			// Outside the editor, an active player's height is zeroed before measuring the
			// distance to the camera centre. Beyond maxStrayDist the player is moved to just above
			// the centre, with a spawn effect.
			if (!Application.isEditor && activePlayers[i - 1]) {
					// Stray players get pulled back towards the camera's center.
					Vector3 playerPos = playerDudes[i - 1].transform.position;
					playerPos.y = 0;
					float dist = (cameraScript.center - playerPos).magnitude;
					if ( dist > maxStrayDist ) {
						GameObject boom = Resources.Load("Effects/boom_enemy_spawn") as GameObject;
						Instantiate(boom, cameraScript.center, Quaternion.identity);
						playerDudes[i - 1].transform.position = cameraScript.center + Vector3.up * 0.5f;
					}
			} 
			
			// Ghost players have a chance to join, mid-game.
			if ((!isSinglePlayer && GetStartDown(i - 1)) && // Mash Start to join
				!gameOver &&
				playerDudes[i - 1] == null &&
				playerCorpses[i] == null)
			{
				// A controller whose slot has neither a body nor a corpse joins at the camera
				// centre by pressing Start, Attack or Block. This never happens in single player
				// or after game over. A corpse blocks it because that player is waiting to be
				// revived.
				RespawnPlayer(i, cameraScript.center);
			}
		}
		
	}
	
	/// <summary>
	/// Only pads of already active players count, so an absent player's Start cannot pause the
	/// game.
	/// </summary>
	private bool GetAnyStartDown() {
		for (int i = 1; i <= 4; i++) {
			if (this.activePlayers[i-1] && Input.GetButtonDown("Start_"+i)) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Takes a 0-based index, but input names use the player number. For example, index 1 reads
	/// Start_2, Attack_2 and Block_2.
	/// </summary>
	private bool GetStartDown(int i) {
		return (Input.GetButtonDown("Start_" + (i + 1)) ||
				Input.GetButtonDown("Attack_" + (i+1)) ||
				Input.GetButtonDown("Block_" + (i+1))
				);
	}
		
	private void OnSpawnGhost(int i) {
		OnSpawnGhost(i, GetRespawnPoint());
	}
	
	/// <summary>
	/// Shows the ghost only for an inactive slot with no positive timer, a hidden ghost and no game
	/// over, and only if the body is missing or at zero health. A life is spent and the HUD redrawn
	/// whenever the outer checks pass, even if the ghost is not shown.
	/// </summary>
	private void OnSpawnGhost(int i, Vector3 spawnPos) {
		if ( (!activePlayers[i - 1]) && respawnTimer[i] <= 0 && !playerGhosts[i].active && !gameOver) {
			Dude dood = playerDudes[i - 1];
			if (dood == null || dood.GetComponent<Damageable>().GetHealth() <= 0) {
				playerGhosts[i].SetActiveRecursively(true);
				playerGhosts[i].transform.position = spawnPos;
				
				cameraScript.targets[i - 1] = playerGhosts[i].transform;
				this.respawnText[i].text = Localization.Get("waiting_to_be_revived");
			}
	
			lives -= 1;
			AddTokens(0);
		}
	}
	
	/// <summary>
	/// After a floor reload, the kept director has newLevelSetup false, so Start runs again here to
	/// bind the new scene's HUD and players. Any WrathAbility is then set up.
	/// </summary>
	void FixedUpdate() {
		if ( !newLevelSetup && !gameOver) {
			this.Start();
			
			WrathAbility twa = GetComponent(typeof(WrathAbility)) as WrathAbility;
			if (twa != null) {
				twa.Setup();
			}
		}
		
		
		for (int i = 1; i <= 4; i++) {
			if (respawnText[i] == null) {
				continue;
			}
			// A positive timer counts down and shows whole seconds, rounded up, so 2.3 shows 3. A
			// value between -999 and 0, or a positive value once gameOver is set, revives the
			// player at their ghost once and resets to the sentinel.
			if (respawnTimer[i] > 0 && !gameOver) {
				respawnTimer[i] -= Time.fixedDeltaTime;
				int timeLeft = (int)Mathf.Ceil(respawnTimer[i]);
				this.respawnText[i].text = String.Format("REVIVE IN:\n{0}", timeLeft);
			} else if (respawnTimer[i] > -999) {
				respawnText[i].gameObject.SetActiveRecursively(false);
				respawnTimer[i] = -999.9f;

				this.RespawnPlayer(i, playerGhosts[i].transform.position);
				playerGhosts[i].SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// After a half-second wait, counts the kill and the remaining EnemyMob objects. With none left
	/// every Gate opens; otherwise each Gate is told how many remain.
	/// </summary>
	public IEnumerator OnDudeDeath(Dude dood) {
		yield return new WaitForSeconds(0.5f);
		// Count a kill for level progression, but not for non-enemies
		if (dood != null && dood.CompareTag("EnemyMob")) {
			levelKills += 1;
		}

		int enemies = this.enemiesPresent;
		if (enemies <= 0) {
			Debug.Log("Defeated all enemies!");
			Gate[] gates = FindObjectsOfType(typeof(Gate)) as Gate[];
			foreach (Gate gate in gates) {
				gate.OnOpen();
			}
		} else {
			Debug.Log("Remaining enemies: " + enemies);
			Gate[] gates = FindObjectsOfType(typeof(Gate)) as Gate[];
			foreach (Gate gate in gates) {
				gate.OnRemainingEnemies(enemies);
			}
		}
	}
	
	/// <summary>
	/// Closes every Gate in the scene.
	/// </summary>
	public void OnCloseGates() {
		Gate[] gates = FindObjectsOfType(typeof(Gate)) as Gate[];
			foreach (Gate gate in gates) {
				gate.OnClose();
			}
	}
	
	// Called by the DudeController, on all players
	public void OnPlayerDeath(int playerNum) {
		// Player number 0 is treated as player 1.
		if (playerNum == 0) {
			playerNum = 1;
		}
		// The body's graphics child stays behind as a corpse, with a PlayerCorpse linking it to
		// the ghost, and the camera follows it. RespawnPlayer later takes its weapon and destroys
		// it.
		Transform player = playerDudes[playerNum - 1].transform.Find("graphics");
		playerCorpses[playerNum] = player;
		PlayerCorpse pc = player.gameObject.AddComponent<PlayerCorpse>();
		pc.playerNum = playerNum;
		pc.playerGhost = playerGhosts[playerNum];
		cameraScript.targets[playerNum - 1] = player;
	
		// Player Dead, waiting to be revived
		respawnText[playerNum].text = Localization.Get("waiting_to_be_revived");				
		respawnText[playerNum].gameObject.SetActiveRecursively(true);
	
		Transform status = playerGUI.Find("status_P" + playerNum);
		status.active = false;

		activePlayers[playerNum - 1] = false;
	
		AddTokens(0);
		
		// Game over comes only when no slot is active and no lives remain. For example, lives 0
		// with player 2 still active carries on.
		bool dead = true;
		
		foreach(bool dude in activePlayers) {
			if (dude) {
				dead = false;
			}
		}
		
		if (lives > 0) { 
			dead = false;
		}
		
		if (dead) {
			OnGameOver();
		}
		
		// Report deaths to the metrics
		if (!Application.isEditor) {
			// Outside the editor, each death is counted per floor in Playtomic metrics and sent at
			// once.
			Playtomic.Log.LevelCounterMetric("Deaths",this.dungeonLevel);
			Playtomic.Log.ForceSend();
		}
	}
	
	/// <summary>
	/// Marks the tutorial as done in PlayerPrefs, outside the editor only.
	/// </summary>
	public void OnTutorialComplete() {
		Debug.Log("Tutorial complete!");
		if (!Application.isEditor) {
			Playtomic.Log.CustomMetric("Tutorial");
			PlayerPrefs.SetInt("TutorialComplete", 1);
		}
	}
	
	/// <summary>
	/// Adds this floor's kills to the saved total, reports metrics outside the editor and arcade
	/// mode, then revives everyone through a BroadcastMessage that also reaches the director's own
	/// OnReviveAll.
	/// </summary>
	public void OnLevelComplete() {
		// Save progress! But don't apply the tokens. That doesn't happen unless you get a victory!
		PlayerPrefs.SetInt("kills", PlayerPrefs.GetInt("kills", 0) + levelKills);
		
		if (!Application.isEditor && !arcade) {		
			Playtomic.Log.LevelAverageMetric("Time",this.dungeonLevel,Time.timeSinceLevelLoad);
			Playtomic.Log.LevelAverageMetric("Kills",this.dungeonLevel,levelKills);
			Playtomic.Log.LevelAverageMetric("TotalKills",this.dungeonLevel,totalKills);
		}
		// kills takes in totalKills before levelKills is zeroed, so the running total is
		// unchanged. For example, kills 12 and levelKills 5 become 17 and 0.
		this.kills = this.totalKills;
		levelKills = 0;
		
		// Ressurect all dudes for your hero's welcome.
		gameObject.BroadcastMessage("OnReviveAll");

		Debug.Log("Level Complete! " + this.dungeonLevel);
		StartCoroutine("doLevelComplete");
	}


	/// <summary>
	/// Setting gameOver first stops joins during the celebration. A newly reached depth is saved
	/// and shown after two seconds.
	/// </summary>
	IEnumerator doLevelComplete() {
		gameOver = true;

		Localization.SetFont(levelCompleteText.gameObject);
		levelCompleteText.guiText.text = Localization.Get("floor_complete");

		levelCompleteText.gameObject.active = true;

		foreach (GUIText rtext in respawnText) {
			if (rtext != null)
				rtext.guiText.enabled = false;
		}
		

		// GetInt returns 0 when unlocked_depth is unset, so the first clear of any floor unlocks
		// it.
		if (unlocks && PlayerPrefs.GetInt("unlocked_depth") < this.dungeonLevel) {
			PlayerPrefs.SetInt("unlocked_depth", this.dungeonLevel);
			
			yield return new WaitForSeconds(2);
			
			levelCompleteText.guiText.text = String.Format("Unlocked:\n\nDepth {0}", this.dungeonLevel);
		}
		
		// The loop runs i from 1 to 4, reading dudes at i-1 and storing weapon names at i. Each
		// surviving player is frozen in a slowed stab pose facing 135 degrees with controls off.
		// Their weapon name, minus "(Clone)", is kept for the next floor.
		for (int i = 1; i < playerDudes.Length; i++) {
			Dude dude = playerDudes[i - 1];
			if (dude == null) {
				continue;
			}
			GameObject lifeMeter = dude.transform.Find("LifeMeter").gameObject;
			lifeMeter.SetActive(false);
				
			SwordzDude swordz = dude.GetComponent<SwordzDude>();
			swordz.StopAllCoroutines();
			string victoryDanceName = "attack_stab_ground";

			dude.transform.eulerAngles = new Vector3(0, 135, 0);
			swordz.animated.animation.Stop();
			swordz.animated.animation[victoryDanceName].speed = 0.2f;
			swordz.animated.animation.Play(victoryDanceName);

			DudeController controller = dude.GetComponent(typeof(DudeController)) as DudeController;
			SwordzPlayer player = dude.GetComponent(typeof(SwordzPlayer)) as SwordzPlayer;
			controller.enabled = false;
			player.enabled = false;
			
			// Bookmark the current weapon
			string weaponName = swordz.mainWeapon.gameObject.name;
			weaponName = weaponName.Replace("(Clone)",string.Empty);
			Debug.Log("saving weapon: "+weaponName);
			this.playerWeaponNames[i] = weaponName;
		}

		this.respawnCooldown = baseRespawnCooldown;

		audio.Stop();
		audio.PlayOneShot(levelCompleteSound);
		yield return new WaitForSeconds(5);
		
		

		// The director and GameSettings survive the reload of the same scene. Clearing
		// newLevelSetup makes FixedUpdate rerun Start there with the higher dungeonLevel.
		dungeonLevel++;
		settings.dungeonLevel = dungeonLevel;
		DontDestroyOnLoad(this.gameObject);
		DontDestroyOnLoad(GameSettings.GetSingleton().gameObject);
		newLevelSetup = false;
		gameOver = false;
		audio.Play();
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	/// <summary>
	/// Adds the current gold to the saved totalGold and this floor's kills to the saved kills.
	/// </summary>
	public void SaveProgress() {
		int totalGold = PlayerPrefs.GetInt("totalGold", 0);
		totalGold += tokens;
		
		PlayerPrefs.SetInt("totalGold", totalGold);
		PlayerPrefs.SetInt("kills", PlayerPrefs.GetInt("kills", 0) + levelKills);
	}
	
	public void OnGameOver() {
		SaveProgress();	
		StartCoroutine(doGameOver());
	}

	/// <summary>
	/// Timers are set to the sentinel first so FixedUpdate revives nobody. After three seconds the
	/// director is destroyed and scene 0 loads.
	/// </summary>
	IEnumerator doGameOver() {
		gameOver = true;
		gameOverText.gameObject.SetActiveRecursively(true);

		for (int i = 1; i <= 4; i++) {
			respawnTimer[i] = -999.9f;
		}

		foreach (GUIText rtext in respawnText) {
			if (rtext != null)
				rtext.guiText.enabled = false;
		}
		
		audio.Stop();
		audio.PlayOneShot(gameOverSound);
		yield return new WaitForSeconds(3);
		Destroy(gameObject);
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// An amount of 0 just redraws the gold text on the PlayerGUI child named lives.
	/// </summary>
	public void AddTokens(int amount) {
		tokens += amount;
		
		var tokenText = playerGUI.Find("lives");
		if (tokenText != null) {
			Localization.SetFont(tokenText.gameObject);
			tokenText.guiText.text = String.Format(Localization.Get("gold"),tokens);	
		}
	}
	
	/// <summary>
	/// Heals only players below maximum and returns whether any were. For example, with 40/50 and
	/// 50/50 only the first is healed, and the result is true.
	/// </summary>
	public bool OnHealAll(int amount) {
		bool healedSomebody = false;
		foreach(Dude dood in playerDudes) {
			if (dood != null) {
				Damageable dmg = dood.GetComponent<Damageable>();
				if (dmg.GetHealth() < dmg.maxHealth) {
					healedSomebody = true;
					dmg.AddHealth(amount);
				}
			}
		}
		return healedSomebody;
	}
	
	public void OnReviveAll() {
		OnReviveAllAtPosition(Vector3.zero);			
	}
	
	/// <summary>
	/// Vector3.zero keeps each ghost where it is. Any other point places ghosts at random within 2
	/// units of it, at height 1. Only slots with no body and a visible ghost are revived, and
	/// afterwards every player gets 100 healing.
	/// </summary>
	public void OnReviveAllAtPosition(Vector3 respawnArea) {
		for(int i = 1; i <= activePlayers.Length; i++) {
			if (playerDudes[i-1] == null && playerGhosts[i] != null && playerGhosts[i].active == true) {
				GameObject ghost = playerGhosts[i];
				
				if (respawnArea != Vector3.zero) {
					Vector3 basePoint = respawnArea + UnityEngine.Random.insideUnitSphere * 2.0f;
					basePoint.y = 1;
					ghost.transform.position = basePoint;
				}
				
				respawnText[i].gameObject.SetActiveRecursively(false);
				respawnTimer[i] = -999.9f;
	
				RespawnPlayer(i, ghost.transform.position);
				ghost.SetActiveRecursively(false);
			} 
		}
		
		OnHealAll(100);
	}
	
	/// <summary>
	/// Music pauses and resumes only when the musicDisabled pref is 0.
	/// </summary>
	public void OnPause() {
		pausedText.gameObject.SetActiveRecursively(true);
		Time.timeScale = 0;
		if (PlayerPrefs.GetInt("musicDisabled") == 0) {
			audio.Pause();
		}
	}
	
	public void OnUnPause() {
		pausedText.gameObject.SetActiveRecursively(false);
		Time.timeScale = 1;
		if (PlayerPrefs.GetInt("musicDisabled") == 0) {
			audio.Play();
		}
	}
	
	/// <summary>
	/// Unpausing first restores timeScale, which would otherwise stay at 0 into the next scene.
	/// Progress is saved before the director is destroyed. Arcade mode exits the application;
	/// otherwise scene 0 loads.
	/// </summary>
	public void OnQuit() {		
		OnUnPause();
		SaveProgress();
		Destroy(this.gameObject);
		
		if (arcade) {
			Application.Quit();
		} else {
			Application.LoadLevel(0);
		}
	}
	
	/// <summary>
	/// Each menu entry clears newLevelSetup and keeps GameSettings across the load before loading
	/// its scene by name.
	/// </summary>
	public void OnVersus() {
		this.newLevelSetup = false;
		Application.DontDestroyOnLoad(settings.gameObject);
		Application.LoadLevel("6_asgard");
	}
	
	public void OnTutorial() {
		this.newLevelSetup = false;
		Application.DontDestroyOnLoad(settings.gameObject);
		Application.LoadLevel("3_tutorialgard");
	}
	
	public void OnDungeon() {
		this.newLevelSetup = false;
		Application.DontDestroyOnLoad(settings.gameObject);
		Application.LoadLevel("5_midgard");
	}
	
	/// <summary>
	/// Int32.Parse throws on text that is not a whole number.
	/// </summary>
	public void OnBeginPlay(string depth) {
		OnBeginPlay(Int32.Parse(depth));
	}
	
	/// <summary>
	/// If the depth is affordable, its cost is taken from totalGold, the start depth is set, and
	/// every player's weapon is reset to that depth's default before the dungeon loads. For
	/// example, cost 20 with 50 gold leaves 30. Otherwise errorSound plays.
	/// </summary>
	public void OnBeginPlay(int depth) {
		int cost = Utils.GetDepthCost(depth);
		int totalGold = PlayerPrefs.GetInt("totalGold");
		if (cost <= totalGold) {
			PlayerPrefs.SetInt("totalGold",totalGold - Utils.GetDepthCost(depth));
			settings.dungeonLevel = depth;
			
			for(int i = 0; i < settings.playerWeaponNames.Length; i++) {
				settings.playerWeaponNames[i] = Utils.GetDefaultWeaponNameAtDepth(depth);
			}
			
			this.OnDungeon();
		} else {
			audio.PlayOneShot(errorSound);
		}
	}
}
