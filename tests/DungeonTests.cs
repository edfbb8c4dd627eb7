/*
 * Tests the dungeon scene from outside. Each test builds a GameSettings object by hand, starts the
 * scene through Host, and drives it with sent messages, button presses and spans of game time. It
 * then checks on-screen text, saved PlayerPrefs values and objects appearing or vanishing.
 * PlayerPrefs and Time are static, so a value such as totalGold or timeScale set by one test is
 * still there for the next unless it is reset first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Urverden.Data;
using Xunit;

// Jobs 5 to 9: the dungeon's floors, enemies and gates, death and revival, level complete, pause.
public class DungeonTests
{
	/// <summary>
	/// When no object has that name, GameObject.Find gives null and the property access throws,
	/// which fails the test at this call.
	/// </summary>
	static string Text(string name)
	{
		return GameObject.Find(name).guiText.text;
	}

	/// <summary>
	/// Keeps top-level objects whose names start with chunk_ and don't end in ')', and sorts them
	/// so that tests can compare against a fixed array. Repeated rooms stay, so two chunk_side
	/// rooms give two entries.
	/// </summary>
	static List<string> Rooms()
	{
		List<string> rooms = new List<string>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform))) {
			if (t.parent == null && t.name.StartsWith("chunk_") && !t.name.EndsWith(")")) {
				rooms.Add(t.name);
			}
		}
		rooms.Sort();
		return rooms;
	}

	/// <summary>
	/// Room i is placed at {0, 15 * (i + 1)}, so two rooms sit at {0, 15} and {0, 30}.
	/// </summary>
	static FloorData Floor(params string[] rooms)
	{
		FloorData floor = new FloorData { rooms = new List<RoomData>() };
		for (int i = 0; i < rooms.Length; i++) {
			floor.rooms.Add(new RoomData { roomTypeName = rooms[i], position = new int[] { 0, 15 * (i + 1) } });
		}
		return floor;
	}

	// The settings the title or the overworld leaves behind, then the dungeon scene.
	static Director StartDungeon(string dungeonFile, params bool[] players)
	{
		GameSettings settings = new GameObject("GameSettings").AddComponent<GameSettings>();
		settings.dungeonFile = dungeonFile;
		settings.singlePlayer = players.Length == 1;
		Array.Copy(players, settings.activePlayers, players.Length);
		UnityEngine.Object.DontDestroyOnLoad(settings.gameObject);
		Host.StartScene(Scenes.Dungeon);
		Host.RunFrames(2);
		return Director.GetSingleton();
	}

	static void Shoot(GameObject target, GameObject owner, int team)
	{
		// The tests send team 1 with a player as owner to hit enemies, and team 2 with no owner to
		// hit players.
		target.SendMessage("OnShot", new DamageEvent { damage = 100, knockback = 1, team = team, owner = owner });
	}

	// A skeleton as a scene holds one: team 2, a longsword to equip on start, a body to recolour.
	static GameObject Enemy()
	{
		GameObject e = new GameObject("skeleton");
		e.tag = "EnemyMob";
		e.AddComponent<Dude>().team = 2;
		e.AddComponent<Damageable>();
		SwordzDude swordz = e.AddComponent<SwordzDude>();
		swordz.animated = Scenes.Child(e.transform, "graphics").transform;
		swordz.animated.gameObject.AddComponent<Animation>();
		Scenes.Child(swordz.animated, "torso").AddComponent<MeshRenderer>();
		swordz.startingWeaponPrefab = Resources.Load("MeleeWeapons/longsword") as GameObject;
		e.AddComponent<SphereCollider>();
		return e;
	}

	static TextMesh Label()
	{
		// Returns the first TextMesh found. In the gate test that is the count of enemies left,
		// and it is null once the gate has opened.
		return UnityEngine.Object.FindObjectOfType(typeof(TextMesh)) as TextMesh;
	}

	[Fact]
	public void StoredDungeonPlaysItsFloorsInOrderThenGeneratesTheNext()
	{
		Play.InTemp(() => {
			DungeonData stored = new DungeonData { name = "Dusty Shrine of Bones", lastFloor = 2,
				floors = new List<FloorData> { Floor("chunk_turn"), Floor("chunk_side", "chunk_side") } };
			new SiteData { name = "Shrine", siteType = "dungeon", dungeon = stored }.SaveToFile("world_1/site_1.json");
			Director director = StartDungeon("world_1/site_1.json", true);

			Assert.Equal("Dusty Shrine of Bones", Text("DungeonText"));
			Assert.Equal("Depth: 1", Text("DepthText"));
			Assert.Equal(new[] { "chunk_turn" }, Rooms());

			director.OnLevelComplete();
			// Eight seconds is past the whole level-complete sequence, which the level-complete
			// test shows setting up the next depth within about 7.1 seconds.
			Play.Seconds(8);
			Assert.Equal("Depth: 2", Text("DepthText"));
			Assert.Equal(new[] { "chunk_side", "chunk_side" }, Rooms());

			director.OnLevelComplete();
			Play.Seconds(8);
			// Depth 3 lies past lastFloor 2, so it is generated rather than stored. Its rooms
			// aren't fixed, so only chunk_end and the floor appended to data are checked.
			Assert.Equal("Depth: 3", Text("DepthText"));
			Assert.Equal("Dusty Shrine of Bones", Text("DungeonText"));
			Assert.Contains("chunk_end", Rooms());
			DungeonData data = director.GetComponent<DungeonRenderer>().data;
			Assert.Equal(3, data.floors.Count);
		});
	}

	[Fact]
	public void GatesCountTheEnemiesLeftAndOpenWhenNoneIsLeftBarrelsExplodeElitesScale()
	{
		Play.Reset();
		Director director = StartDungeon(null, true);
		GameObject player = director.playerDudes[0].gameObject;
		GameObject gate = new GameObject("gate");
		gate.AddComponent<Gate>();
		gate.AddComponent<Animation>();
		gate.AddComponent<AudioSource>();
		GameObject[] enemies = { Enemy(), Enemy() };
		GameObject barrel = new GameObject("barrel");
		// With explodeDelay 1, the barrel still exists 0.9 seconds after the shot and is gone by
		// 1.1 seconds.
		barrel.AddComponent<Explosive>().explodeDelay = 1;
		barrel.AddComponent<Rigidbody>();
		Host.RunFrames(1);

		Shoot(enemies[0], player, 1);
		Play.Seconds(0.6f);
		// Each shot is followed by 0.6 seconds before checking. After the first of the two enemies
		// dies, the label reads 1.
		Assert.Equal("1", Label().text);
		Shoot(enemies[1], player, 1);
		Play.Seconds(0.6f);
		Assert.True(gate.animation.IsPlaying("gate_open"));
		Assert.True(gate.audio.isPlaying);
		Assert.Null(Label());
		director.OnCloseGates();
		// Closing plays the same gate_open animation backwards, at speed -1.
		Assert.Equal(-1, gate.animation["gate_open"].speed);

		Shoot(barrel, player, 1);
		Play.Seconds(0.9f);
		Assert.True(barrel != null);
		Play.Seconds(0.2f);
		Assert.True(barrel == null);

		GameObject elite = Enemy();
		EnemyScaler scaler = elite.AddComponent<EnemyScaler>();
		scaler.newMaterial = new Material { name = "elite" };
		Host.RunFrames(1);
		// OnScale runs after a frame, so the longsword equipped on start is already the mainWeapon
		// when its damage is scaled.
		scaler.OnScale();
		Assert.Equal(40, elite.GetComponent<Damageable>().maxHealth);
		Assert.Equal(7.5f, elite.GetComponent<Dude>().moveSpeed);
		Assert.Equal(new[] { 10, 10, 20 }, elite.GetComponent<SwordzDude>().mainWeapon.swingDamage);
		// Its swing hurts by the scaled damage.
		Damageable health = player.GetComponent<Damageable>();
		int before = health.Health;
		// Attack leaves a Bullet in the scene. Because no contacts are simulated, the next line
		// sends its OnTriggerEnter with the player's collider by hand.
		elite.GetComponent<SwordzDude>().Attack();
		(UnityEngine.Object.FindObjectOfType(typeof(Bullet)) as Bullet).SendMessage("OnTriggerEnter", player.collider);
		Assert.Equal(before - 10, health.Health);
		Assert.Equal("elite", elite.transform.Find("graphics/torso").renderer.sharedMaterial.name);
	}

	[Fact]
	public void DeadPlayerIsRevivedByAnotherNewcomerJoinsLastDeathIsGameOver()
	{
		Play.Reset();
		Director director = StartDungeon(null, true, true);
		GameObject p1 = director.playerDudes[0].gameObject, p2 = director.playerDudes[1].gameObject;
		// Taken before the death, because p2 itself is destroyed while this graphics child stays
		// on as the corpse with the HELP! label.
		Transform corpse = p2.transform.Find("graphics");
		Shoot(p2, null, 2);
		Host.RunFrames(1);
		Assert.True(p2 == null);
		Assert.Equal("HELP!", corpse.GetComponentInChildren<TextMesh>().text);
		Assert.Equal("Waiting to be revived", Text("respawn_P2"));

		Program.Press("Start_2"); // no joining while the corpse lies
		Assert.True(director.playerDudes[1] == null);

		p1.SendMessage("OnTriggerEnter", corpse.collider);
		Input.SetButton("Attack_1", true);
		Play.Seconds(2);
		Input.SetButton("Attack_1", false); // letting go starts the charge over
		Host.RunFrames(1);
		// The charge takes between 2.9 and 3.1 seconds of unbroken holding: the player is not
		// revived at 2.9 seconds and is revived 0.2 seconds later.
		Input.SetButton("Attack_1", true);
		Play.Seconds(2.9f);
		Assert.True(director.playerDudes[1] == null);
		Play.Seconds(0.2f);
		Input.SetButton("Attack_1", false);
		Dude revived = director.playerDudes[1];
		Assert.True(revived != null && revived.gameObject.activeInHierarchy);
		Assert.Equal(10, revived.GetComponent<Damageable>().Health);
		Host.RunFrames(1);
		Assert.True(corpse == null);
		Assert.Equal("longsword", revived.GetComponent<SwordzDude>().mainWeapon.weaponName);

		Program.Press("Start_3");
		Assert.True(director.playerDudes[2] != null);

		// The newcomer starts at 10 health; OnReviveAll heals everyone.
		Assert.Equal(10, director.playerDudes[2].GetComponent<Damageable>().Health);
		director.OnReviveAll();
		Assert.Equal(20, director.playerDudes[2].GetComponent<Damageable>().Health);

		Play.Seconds(1); // respawns are invincible for 1 s
		// The 25 tokens are saved as totalGold once the last living player dies and the game is
		// over, and 3.1 seconds later level 0 is loaded.
		director.AddTokens(25);
		foreach (Dude dude in director.playerDudes) {
			if (dude != null) {
				Shoot(dude.gameObject, null, 2);
			}
		}
		Assert.True(director.gameOver);
		Assert.Equal(25, PlayerPrefs.GetInt("totalGold"));
		Play.Seconds(3.1f);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LevelCompleteUnlocksTheDepthKeepsTheWeaponAndTheKeptDirectorSetsUpTheNextDepth()
	{
		Play.Reset();
		Director director = StartDungeon(null, true);
		director.playerDudes[0].GetComponent<SwordzDude>().EquipWeaponPrefab(Resources.Load("MeleeWeapons/greatsword") as GameObject);
		// One kill before completion, so the kills value saved at level complete is 1.
		Shoot(Enemy(), director.playerDudes[0].gameObject, 1);
		Play.Seconds(0.6f);

		director.OnLevelComplete();
		Host.RunFrames(1);
		Assert.Equal("Floor complete!", Text("LevelCompleteText"));
		Assert.Equal(1, PlayerPrefs.GetInt("kills"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked_depth"));
		// The label changes to the unlock message within 2 seconds, and by 7.1 seconds the next
		// depth has been set up.
		Play.Seconds(2);
		Assert.Equal("Unlocked:\n\nDepth 1", Text("LevelCompleteText"));
		Play.Seconds(5.1f);

		// The same Director carries on into depth 2, and the player keeps the greatsword equipped
		// before completion.
		Assert.Same(director, Director.GetSingleton());
		Assert.Equal(2, director.dungeonLevel);
		Assert.Equal("Depth: 2", Text("DepthText"));
		Assert.Null(GameObject.Find("LevelCompleteText"));
		Assert.Equal("greatsword", director.playerDudes[0].GetComponent<SwordzDude>().mainWeapon.weaponName);
	}

	[Fact]
	public void EscapePausesAndUnpausesF2WhilePausedQuitsToTheTitle()
	{
		Play.Reset();
		Director director = StartDungeon(null, true);
		Program.Key(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("PausedText"));
		Program.Key(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PausedText"));

		// Start_1 pauses as well. F2 while paused then restores timeScale, loads level 0 and saves
		// the 7 tokens as totalGold.
		Program.Press("Start_1");
		Assert.Equal(0, Time.timeScale);
		director.AddTokens(7);
		Program.Key(KeyCode.F2);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(7, PlayerPrefs.GetInt("totalGold"));
	}
}
