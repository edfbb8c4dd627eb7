// The host's part of the Unity player: the title, dungeon, arcade title, intro and overworld scenes,
// built in code with only the objects the scripts look up and the fields they read, as the scene
// files would hold them.
using UnityEngine;

/// <summary>
/// Load picks a builder by scene name, and Register hands Load to Host together with the names in
/// level order; the builders make root objects with Child and wire components by field, as a saved
/// scene would.
/// </summary>
public static class Scenes
{
	public const string Title = "0_title";
	public const string ArcadeTitle = "0_title_arcade";
	public const string Dungeon = "5_midgard";
	public const string Intro = "990_urverden_intro";
	public const string World = "991_urverden_overworld";
	public const string Village = "992_urverden_village";
	public const string SiteDungeon = "995_urverden_dungeon";

	/// <summary>Registers the scenes in build-settings order, by level number: level 0 is the
	/// title (ArcadeTitle in the arcade build). The village has no layout: it loads empty.</summary>
	public static void Register(string title = Title)
	{
		// The argument order sets the level numbers: the title is 0, Dungeon 1, Intro 2, World 3,
		// Village 4 and SiteDungeon 5, so Register(ArcadeTitle) swaps only level 0.
		Host.RegisterScenes(Load, title, Dungeon, Intro, World, Village, SiteDungeon);
	}

	/// <summary>
	/// Dungeon and SiteDungeon share one layout; Village and any unknown name match no branch, so
	/// nothing is built.
	/// </summary>
	public static void Load(string name)
	{
		if (name == Title) {
			BuildTitle();
		} else if (name == ArcadeTitle) {
			BuildArcadeTitle();
		} else if (name == Dungeon || name == SiteDungeon) {
			BuildDungeon();
		} else if (name == Intro) {
			BuildIntro();
		} else if (name == World) {
			BuildOverworld();
		}
	}

	/// <summary>
	/// A null parent leaves the object at the root, which is what Program.Rooms filters on when it
	/// lists chunks with no parent.
	/// </summary>
	public static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent;
		}
		return go;
	}

	/// <summary>
	/// Every HUD and menu label goes through here, so each one gets a GUIText that BlockMeter and
	/// the directors can write into.
	/// </summary>
	static GUIText Text(Transform parent, string name, string text)
	{
		GUIText t = Child(parent, name).AddComponent<GUIText>();
		t.text = text;
		t.font = new Font { name = "Gothic18" };
		t.material = new Material { name = "Gothic18_mat" };
		return t;
	}

	/// <summary>
	/// The button sends message with argument to recipient when it is triggered; one button may
	/// carry several senders.
	/// </summary>
	static void Sender(GameObject button, Transform recipient, string message, string argument)
	{
		GUITriggeredSender s = button.AddComponent<GUITriggeredSender>();
		s.recipient = recipient;
		s.message = message;
		s.argument = argument;
	}

	public static Director_title BuildTitle()
	{
		// This GameSettings is held by no field here; it is a separate object in the scene, next
		// to the director.
		new GameObject("GameSettings").AddComponent<GameSettings>();

		GameObject director = new GameObject("Director");
		director.AddComponent<AudioSource>().clip = Resources.Load("Music/title") as AudioClip;
		Director_title title = director.AddComponent<Director_title>();
		// When play begins, the title loads this level, which is why Program then prints
		// Application.loadedLevelName as 5_midgard.
		title.startLevel = Dungeon;
		title.startTimeout = 5;
		title.enableTutorial = false;
		title.joinSound = new AudioClip { name = "join" };
		title.errorSound = new AudioClip { name = "error" };

		Transform gui = Child(null, "GUI").transform;
		title.subtitle = Text(gui, "subtitle", "");
		title.ifYouDare = Text(gui, "ifYouDare", "if you dare");
		title.ifYouDare.gameObject.active = false;
		title.pressStart = Text(gui, "pressStart", "PRESS START");
		title.credits = Text(gui, "credits", "credits");
		title.credits.gameObject.active = false;
		// A single display, named "gold", which Program.Main reads to print the title line.
		title.goldDisplay = new GUIText[] { Text(gui, "gold", "") };
		title.timerMeter = Text(gui, "timer", "").gameObject.AddComponent<BlockMeter>();
		// BlockMeter.SetBlocks clamps to this, so the timer shows 0 to 20 bars.
		title.timerMeter.maxBlocks = 20;

		GUIToggleButton music = Child(gui, "music").AddComponent<GUIToggleButton>();
		music.gameObject.AddComponent<GUITexture>();
		music.onTexture = new Texture2D(1, 1) { name = "music_on" };
		music.offTexture = new Texture2D(1, 1) { name = "music_off" };
		music.toggled = true;
		title.musicButton = music;
		GUIToggleListButton language = Child(gui, "language").AddComponent<GUIToggleListButton>();
		language.gameObject.AddComponent<GUITexture>();
		// Textures and arguments pair up by index: the first flag sends "en" with
		// OnChangeLanguage, the second sends "ru".
		language.textures = new Texture2D[] { new Texture2D(1, 1) { name = "flag_en" }, new Texture2D(1, 1) { name = "flag_ru" } };
		language.arguments = new string[] { "en", "ru" };
		language.recipient = director.transform;
		language.message = "OnChangeLanguage";
		title.languageButton = language;

		title.pedestalRoot = Child(null, "Pedestals").transform;
		title.multiplayerMenu = Child(gui, "Multiplayer").transform;
		// Both loops run from 1 to 4, giving pedestals Player1..Player4 and menu slots
		// Player_1..Player_4, each slot with a "press" child.
		for (int i = 1; i <= 4; i++) {
			Child(title.pedestalRoot, "Player" + i);
			Child(Child(title.multiplayerMenu, "Player_" + i).transform, "press");
		}

		// The menus: the chooser moves between button_N and sends OnClicked to the chosen one.
		GameObject menus = Child(gui, "Menus");
		title.menuRoot = menus.transform;
		GUIMenuChooser chooser = menus.AddComponent<GUIMenuChooser>();
		chooser.selector = Child(menus.transform, "selector").transform;
		GameObject main = Child(menus.transform, "MainMenu");
		chooser.activeMenu = main;
		// Buttons button_1..button_3 sit at heights 0.5, 0.4 and 0.3, and each one sends
		// SetGameType with its mode.
		string[] modes = { "single", "coop", "versus" };
		for (int i = 1; i <= modes.Length; i++) {
			GameObject b = Child(main.transform, "button_" + i);
			b.transform.position = new Vector3(0.5f, 0.6f - 0.1f * i, 0);
			Text(b.transform, "text", modes[i - 1]);
			Sender(b, director.transform, "SetGameType", modes[i - 1]);
		}
		// Single player also opens the depth menu, so Program's first Attack_0 sets the mode and
		// its second picks a depth.
		Sender(main.transform.Find("button_1").gameObject, menus.transform, "OnChooseMenu", "DepthMenu");
		// Versus starts at depth "1" at once; coop only sets the game type.
		Sender(main.transform.Find("button_3").gameObject, director.transform, "OnBeginPlay", "1");

		GameObject depthMenu = Child(menus.transform, "DepthMenu");
		for (int i = 1; i <= 5; i++) {
			GameObject b = Child(depthMenu.transform, "button_" + i);
			// Heights 0.6 down to 0.2 for buttons 1..5; each sends OnBeginPlay with its own number
			// as a string, "1" to "5".
			b.transform.position = new Vector3(0.5f, 0.7f - 0.1f * i, 0);
			Text(b.transform, "text", "");
			Sender(b, director.transform, "OnBeginPlay", i.ToString());
		}
		depthMenu.AddComponent<GUIDepthMenu>();
		// The depth menu and all its buttons stay hidden until OnChooseMenu picks it.
		depthMenu.SetActiveRecursively(false);
		return title;
	}

	/// <summary>The in-game HUD that Director instantiates from its GUIPrefab.</summary>
	static GameObject BuildHud()
	{
		// Program finds status_P1..4, lives, DungeonText and DepthText by name, so these names
		// must not change.
		GameObject hud = new GameObject("HUD");
		Transform players = Child(hud.transform, "PlayerGUI").transform;
		for (int i = 1; i <= 4; i++) {
			Text(players, "status_P" + i, "");
			Text(players, "respawn_P" + i, "");
		}
		Text(players, "lives", "");
		foreach (string name in new string[] { "GameoverText", "PausedText", "LevelCompleteText", "DungeonText", "DepthText" }) {
			Text(hud.transform, name, "");
		}
		Child(hud.transform, "Bloodlust").AddComponent<CompoundMeter>();
		// MakeAsset turns the HUD into a prefab for Director to copy rather than a live object.
		return Host.MakeAsset(hud);
	}

	public static GameObject BuildPlayer(Transform parent, int n)
	{
		GameObject p = Child(parent, "Dude_P" + n);
		// The Player tag is what Damageable checks before it reports OnPlayerHit to the Director.
		p.tag = "Player";
		p.layer = 8;
		Dude dude = p.AddComponent<Dude>();
		dude.moveSpeed = 4;
		dude.drag = 10;
		dude.team = 1;
		SwordzDude swordz = p.AddComponent<SwordzDude>();
		// The same n goes to both SwordzPlayer and DudeController; DudeController reads the axes
		// "Horizontal_"+n and "Vertical_"+n.
		p.AddComponent<SwordzPlayer>().humanPlayer = n;
		p.AddComponent<DudeController>().humanPlayer = n;
		p.AddComponent<Damageable>().maxHealth = 20;
		p.AddComponent<Inventory>();
		DodgeAbility dodge = p.AddComponent<DodgeAbility>();
		dodge.dodgeEffect = Host.MakeAsset(new GameObject("dodge_dust"));
		dodge.dodgeForce = 200;
		p.AddComponent<SprintAbility>();
		p.AddComponent<ComboAbility>();
		p.AddComponent<SphereCollider>();
		p.AddComponent<AudioSource>();

		GameObject graphics = Child(p.transform, "graphics");
		graphics.AddComponent<Animation>();
		Child(graphics.transform, "weapon");
		// This child must be named "graphics": DudeController.OnDeath looks it up by that name and
		// unparents it as the corpse.
		swordz.animated = graphics.transform;
		GameObject meter = Child(p.transform, "LifeMeter");
		meter.AddComponent<CompoundMeter>();
		p.GetComponent<SwordzPlayer>().lifeMeter = meter.transform;
		GameObject detector = Child(p.transform, "Detector");
		detector.AddComponent<SphereCollider>().isTrigger = true;
		detector.AddComponent<Detector>();
		return p;
	}

	public static Director BuildDungeon()
	{
		GameObject start = Child(null, "PlayerStart");
		for (int i = 1; i <= 4; i++) {
			GameObject p = BuildPlayer(start.transform, i);
			// With i from 1 to 4, x is -1.5, -0.5, 0.5 and 1.5, one unit apart and centred on 0.
			p.transform.position = new Vector3(i - 2.5f, 0.5f, 0);
			GameObject ghost = Child(start.transform, "Ghost_P" + i);
			Child(ghost.transform, "revive").AddComponent<CompoundMeter>();
		}
		// The start room opens its back wall for the side room behind it on the first level.
		GameObject side = Child(Child(null, "StartChunk").transform, "side_back");
		side.AddComponent<ProcgenSubtractor>().requiredInput = 180;
		Child(side.transform, "wall");

		GameObject cam = Child(null, "Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		SmoothCoOpFollow follow = cam.AddComponent<SmoothCoOpFollow>();
		follow.offset = new Vector3(0, 12, -10);
		follow.targets = new Transform[4];
		for (int i = 0; i < 4; i++) {
			// The targets are looked up by name, so they depend on BuildPlayer's "Dude_P"+n
			// naming.
			follow.targets[i] = start.transform.Find("Dude_P" + (i + 1));
		}

		GameObject go = new GameObject("Director");
		go.AddComponent<AudioSource>();
		Director director = go.AddComponent<Director>();
		director.GUIPrefab = BuildHud();
		director.respawnBoomPrefab = Resources.Load("Effects/boom_enemy_spawn") as GameObject;
		// Four slots, all false.
		director.activePlayers = new bool[4];
		// No spare lives: nothing in the game spends them any more, so the last death is game over.
		director.lives = 0;
		director.gameOverSound = new AudioClip { name = "gameover" };
		director.levelCompleteSound = new AudioClip { name = "complete" };
		director.errorSound = new AudioClip { name = "error" };
		go.AddComponent<DungeonRenderer>();
		// The overworld builds the same generator with mainRooms 6 and bigRooms 2; here only
		// bigRooms is set, to 3.
		Generator_dungeon gen = Generator(go);
		gen.bigRooms = 3;
		go.AddComponent<LevelJukebox>().levelMusicNames = new string[] { "dungeon_1", "dungeon_2", "dungeon_3" };
		go.AddComponent<WrathAbility>();
		return director;
	}

	static GameObject Room(string name)
	{
		// The as cast yields null if the resource is missing or is not a GameObject.
		return Resources.Load("Chunks/dungeon/" + name) as GameObject;
	}

	/// <summary>The dungeon generator with the dungeon rooms, in the dungeon and in the overworld.</summary>
	static Generator_dungeon Generator(GameObject go)
	{
		// Each room kind gets a one-element array holding its own prefab.
		Generator_dungeon gen = go.AddComponent<Generator_dungeon>();
		gen.turtlePrefab = Host.MakeAsset(new GameObject("turtle"));
		gen.endChunkPrefab = Room("chunk_end");
		gen.chunkPrefabs = new GameObject[] { Room("chunk_straight") };
		gen.turnChunkPrefabs = new GameObject[] { Room("chunk_turn") };
		gen.junctionChunkPrefabs = new GameObject[] { Room("chunk_junction") };
		gen.sideChunkPrefabs = new GameObject[] { Room("chunk_side") };
		return gen;
	}

	/// <summary>The arcade build's title (level 0): players join at the pedestals, a countdown.</summary>
	public static Director_title_arcade BuildArcadeTitle()
	{
		// Program.Arcade reads activePlayers from GameSettings.GetSingleton, so this scene needs
		// its own GameSettings.
		new GameObject("GameSettings").AddComponent<GameSettings>();
		GameObject go = new GameObject("Director");
		go.AddComponent<AudioSource>();
		Director_title_arcade title = go.AddComponent<Director_title_arcade>();
		title.startLevel = Dungeon;
		// Program runs 120 frames for this countdown before it reads the loaded level.
		title.startTimeout = 2;
		title.joinSound = new AudioClip { name = "join" };
		title.pressStart = Child(null, "pressStart").AddComponent<GUIText>();
		title.credits = Child(null, "credits").AddComponent<GUIText>();
		title.timerMeter = Child(null, "timer").AddComponent<BlockMeter>();
		// BlockMeter writes nothing when the object has no GUIText, so the timer gets one here.
		title.timerMeter.gameObject.AddComponent<GUIText>();
		title.pedestalRoot = Child(null, "Pedestals").transform;
		for (int i = 1; i <= 4; i++) {
			Child(title.pedestalRoot, "Player" + i);
		}
		return title;
	}

	/// <summary>The intro: its stages intro_N and intro_post_N, ticked in one after another.</summary>
	public static Director_intro_interbeing BuildIntro()
	{
		Director_intro_interbeing d = new GameObject("Director").AddComponent<Director_intro_interbeing>();
		// Program.Stage finds the root named "Text" and then each stage under it by name.
		d.textRoot = new GameObject("Text").transform;
		foreach (string n in new string[] { "intro_1", "intro_2", "intro_post_1" }) {
			GameObject t = Child(d.textRoot, n);
			t.AddComponent<GUIText>();
			// Each stage ticks two lines, the second being its own name, and starts inactive until
			// the director turns it on.
			t.AddComponent<TextTicker>().text = new string[] { "Long ago", n };
			t.active = false;
		}
		return d;
	}

	// A prefab for the overworld: the land chunk, a village or a dungeon site, with its label.
	static GameObject OverworldAsset(string name, string tag)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.AddComponent<MeshRenderer>();
		// The trigger sphere is the contact that Program.Intro sends as OnTriggerEnter with
		// site.collider once the character stands on a site.
		go.AddComponent<SphereCollider>().isTrigger = true;
		go.AddComponent<Site>();
		Child(go.transform, "label").AddComponent<TextMesh>();
		return Host.MakeAsset(go);
	}

	/// <summary>The overworld: the continent, its chunks and sites around the character, who walks
	/// from player 1's stick, the minimap and the GUI.</summary>
	public static OverworldController BuildOverworld()
	{
		GameObject w = new GameObject("Overworld");
		ContinentGenerator gen = w.AddComponent<ContinentGenerator>();
		// The continent generator and the overworld's dungeons use one generator, added on the
		// same object.
		gen.dungeonGen = Generator(w);
		gen.dungeonGen.mainRooms = 6;
		gen.dungeonGen.bigRooms = 2;
		w.AddComponent<MeshRenderer>();
		w.AddComponent<WorldMaterial>().generator = gen;

		Overworld ow = w.AddComponent<Overworld>();
		ow.continentGen = gen;
		// Overworld puts its chunk copies under this root, and Program counts them there by the
		// name "chunk(Clone)".
		ow.scenery = new GameObject("Scenery").transform;
		ow.chunkPrefab = OverworldAsset("chunk", "Untagged");
		ow.villagePrefab = OverworldAsset("village", "OverworldSite");
		ow.dungeonPrefab = OverworldAsset("dungeon", "OverworldSite");

		GameObject p = new GameObject("Player");
		p.AddComponent<Dude>().moveSpeed = 4;
		// humanPlayer stays at its default, so this character moves on Horizontal_1 and
		// Vertical_1, the axes Program.Intro walks with.
		p.AddComponent<DudeController>();
		// The overworld uses this as its focus, so the land drawn around it follows the player
		// object.
		ow.focus = p.transform;
		OverworldController c = p.AddComponent<OverworldController>();
		c.overworld = ow;
		GameObject inventory = new GameObject("Inventory");
		Transform equip = Child(inventory.transform, "equip").transform;
		for (int i = 1; i <= 3; i++) {
			Child(Child(equip, "slot_" + i).transform, "item").AddComponent<GUITexture>();
		}
		c.inventoryGui = inventory.AddComponent<GUI_Inventory>();
		c.settings = new GameObject("GameSettings").AddComponent<GameSettings>();
		c.siteGUI = new GameObject("SiteGUI").transform;
		Child(c.siteGUI, "text").AddComponent<GUIText>();
		// The site text stays hidden until a site is entered; Program then reads the GUIText of
		// its "text" child.
		c.siteGUI.gameObject.SetActiveRecursively(false);
		c.overworldGUI = new GameObject("OverworldGUI").transform;
		// Program.Where reads gameTime from this clock after every move.
		c.dayNight = new GameObject("DayNight").AddComponent<DayNightCycle>();

		Minimap map = new GameObject("Minimap").AddComponent<Minimap>();
		map.gameObject.AddComponent<GUITexture>();
		map.overworld = ow;
		map.player = p.transform;
		map.playerDot = Child(map.transform, "dot").AddComponent<GUITexture>();
		return c;
	}
}
