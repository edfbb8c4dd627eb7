/*
 * Builds small scenes around the look and presentation components and checks what each leaves
 * behind after a fixed number of frames. The scenes cover weapon builders stacking tinted parts
 * along z, blazon and body colouring, the book reader, grid generators, camera-bound helpers, and
 * dungeon triggers and spawners. Components are wired only through their public fields, and some
 * of those fields are set by reflection. The static helpers supply masked meshes, asset parts, 4x4
 * mask textures, a nine-part body and an opened book, and several tests reuse them. Every test
 * begins with Play.Reset, so no objects carry over between tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LooksTests
{
	/// <summary>
	/// These are the colours the builders are given per channel. They must differ from each other
	/// and from the mask colours so Tinted can tell which channel a part was painted from.
	/// </summary>
	static Color blade = Color.yellow, hilt = Color.gray, handle = Color.white;

	// A centre-line mesh from z0 to z1, each vertex masked with the given channel colour.
	static Mesh Strip(float z0, float z1, Color mask)
	{
		// Two vertices lie on the z axis at z1 and z0, and a third is raised in y above z0. The
		// part's span along z is therefore z1 - z0. For example, Strip(-0.2f, 0.2f) is 0.4 long.
		return new Mesh { vertices = new Vector3[] { new Vector3(0, 0, z1), new Vector3(0, 0, z0), new Vector3(0, 1, z0) }, colors = new Color[] { mask, mask, mask } };
	}

	/// <summary>
	/// With no parent the part is returned through Host.MakeAsset so builders receive it as an
	/// asset. Under a parent it stays a scene child, as Body needs.
	/// </summary>
	static GameObject Part(Mesh mesh, Transform parent = null, string name = "part")
	{
		GameObject go = Scenes.Child(parent, name);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>();
		return parent == null ? Host.MakeAsset(go) : go;
	}

	static GameObject Asset(string name)
	{
		return Host.MakeAsset(new GameObject(name));
	}

	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// Passes only if every vertex colour of the shared mesh equals c. A mesh with no colours
	/// passes as well, since Assert.All accepts an empty sequence.
	/// </summary>
	static void Tinted(Color c, MeshFilter mf)
	{
		Assert.All(mf.sharedMesh.colors, v => Assert.Equal(c, v));
	}

	/// <summary>
	/// Adds a T and sets its three colour arrays and its trail prefab by reflection, so one helper
	/// serves both WeaponBuilder and WeaponObjectBuilder. A field that T does not declare makes
	/// GetField return null, and SetValue then throws.
	/// </summary>
	static T Builder<T>(string name) where T : MonoBehaviour
	{
		T b = Add<T>(name);
		foreach (string f in new[] { "bladeColors", "hiltColors", "handleColors" }) {
			// The nested conditional maps bladeColors to blade, hiltColors to hilt, and any other
			// name, here handleColors, to handle. Each array holds exactly one colour.
			typeof(T).GetField(f).SetValue(b, new Color[] { f == "bladeColors" ? blade : f == "hiltColors" ? hilt : handle });
		}
		typeof(T).GetField("trailPrefab").SetValue(b, Host.MakeAsset(Add<TronTrail>("trail").gameObject));
		return b;
	}

	[Fact]
	public void WeaponBuildersLayTintedPartsAlongZWithATrail()
	{
		Play.Reset();
		// Each mesh carries its own mask channel: grip blue, guard green and edge red. Their
		// lengths along z are 0.4, 0.15 and 1.0.
		Mesh grip = Strip(-0.2f, 0.2f, Color.blue), guard = Strip(-0.075f, 0.075f, Color.green), edge = Strip(-0.5f, 0.5f, Color.red);
		WeaponBuilder fromMeshes = Builder<WeaponBuilder>("meshes"), fromParts = Builder<WeaponBuilder>("parts"), rising = Builder<WeaponBuilder>("rising");
		foreach (WeaponBuilder b in new[] { fromMeshes, fromParts, rising }) {
			b.handleMeshes = new[] { grip };
			b.hiltMeshes = new[] { guard };
			b.bladeMeshes = new[] { edge };
			// The prefab-part arrays start empty, so fromMeshes and rising build from the mesh
			// arrays alone.
			b.gripMeshes = b.crossguardMeshes = b.warheadMeshes = new GameObject[0];
		}
		// A hilt whose centre line rises from -0.05 to 0.1 spans 0.15, as the guard does.
		rising.hiltMeshes = new[] { new Mesh { vertices = new[] { new Vector3(0, 0, -0.05f), new Vector3(0, 1, 0), new Vector3(0, 0, 0.1f) }, colors = guard.colors } };
		// fromParts also receives asset parts whose strips start at z 0: a 0.4 grip, a 0.15
		// crossguard and a 1.0 warhead.
		fromParts.gripMeshes = new[] { Part(Strip(-0.4f, 0, Color.blue)) };
		fromParts.crossguardMeshes = new[] { Part(Strip(0, 0.15f, Color.green)) };
		fromParts.warheadMeshes = new[] { Part(Strip(0, 1, Color.red)) };
		// The object builder works from GameObjects. It shares the grip and warhead assets with
		// fromParts and has its own hilt object.
		WeaponObjectBuilder objects = Builder<WeaponObjectBuilder>("objects");
		objects.gripMeshes = fromParts.gripMeshes;
		objects.hiltMeshes = new[] { Part(Strip(0, 0.15f, Color.green)) };
		// The hilt object gets a child named tip at local z 0.1. The blade's exact local z is
		// checked at the end with this tip in place.
		Scenes.Child(objects.hiltMeshes[0].transform, "tip").transform.localPosition = new Vector3(0, 0, 0.1f);
		objects.bladeMeshes = fromParts.warheadMeshes;
		Host.RunFrames(1);

		// For every builder, the children come back as handle, hilt and blade. Each is tinted with
		// its channel's colour instead of its mask. The z order rises: the handle is at or below
		// the hilt, and the hilt is strictly below the blade.
		foreach (MonoBehaviour b in new MonoBehaviour[] { fromMeshes, fromParts, objects }) {
			MeshFilter[] parts = b.GetComponentsInChildren<MeshFilter>();
			Tinted(handle, parts[0]);
			Tinted(hilt, parts[1]);
			Tinted(blade, parts[2]);
			Assert.True(parts[0].transform.position.z <= parts[1].transform.position.z && parts[1].transform.position.z < parts[2].transform.position.z);
			// All three builders must give the trail the same height of 0.75 to four decimal
			// places.
			Assert.Equal(0.75f, b.GetComponentInChildren<TronTrail>().height, 4);
		}
		// From meshes: handle, hilt and blade end to end from -0.75 (centres at -0.55, -0.275, 0.3).
		foreach (WeaponBuilder b in new[] { fromMeshes, rising }) {
			// The handle spans 0.4, so its centre is -0.75 + 0.2 = -0.55. The hilt's 0.15 then
			// gives -0.35 + 0.075 = -0.275, and the blade's 1.0 gives -0.2 + 0.5 = 0.3. Rising
			// must land on the same centres, so a hilt is placed by its z span alone, not by where
			// its vertices sit.
			MeshFilter[] meshes = b.GetComponentsInChildren<MeshFilter>();
			for (int i = 0; i < 3; i++) {
				Assert.Equal(new[] { -0.55f, -0.275f, 0.3f }[i], meshes[i].transform.localPosition.z, 4);
			}
		}
		// Only the object builder's blade is pinned to an exact value, local z -0.25.
		Assert.Equal(-0.25f, objects.GetComponentsInChildren<MeshFilter>()[2].transform.localPosition.z, 4);
	}

	// A body as the character models hold it: every part shares one masked mesh.
	static Transform Body(Mesh mesh)
	{
		Transform root = new GameObject("graphics").transform;
		// Each path is walked from the root, and Find reuses a part an earlier path made. The
		// torso is therefore made once, though it appears in three paths. The body ends with nine
		// mesh parts: torso, head, hair, two forearms, two hands and two legs.
		foreach (string path in new[] { "torso/head/hair", "torso/l_forearm/l_hand", "torso/r_forearm/r_hand", "l_leg", "r_leg" }) {
			Transform t = root;
			foreach (string name in path.Split('/')) {
				t = t.Find(name) ?? Part(mesh, t, name).transform;
			}
		}
		return root;
	}

	/// <summary>
	/// Sets columns x0 up to but not including x1 to white, leaving the rest of the 4x4 texture as
	/// created. Mask(0, 2) marks columns 0 and 1, and Mask(1, 2) marks column 1 only.
	/// </summary>
	static Texture2D Mask(int x0, int x1)
	{
		Texture2D t = new Texture2D(4, 4);
		for (int x = x0; x < x1; x++) {
			for (int y = 0; y < 4; y++) {
				t.SetPixel(x, y, Color.white);
			}
		}
		return t;
	}

	[Fact]
	public void LooksPaintTheBlazonAndTheBodies()
	{
		Play.Reset();
		GameObject arms = new GameObject("arms");
		Blazon blazon = arms.AddComponent<Blazon>();
		BlazonGenerator gen = arms.AddComponent<BlazonGenerator>();
		// There is one neutral and there are two colours to pick from, and the checks below expect
		// the field and the charge to get different colours.
		gen.possibleNeutrals = new[] { Color.white };
		gen.possibleColors = new[] { Color.red, Color.blue };
		gen.possibleFields = new[] { Mask(0, 2) };
		gen.possibleCharges = new[] { Mask(1, 2) };
		// The shield is a part with no mesh under the arms object. The blazon's texture must reach
		// its material.
		BlazonSetter setter = Part(null, arms.transform, "shield").AddComponent<BlazonSetter>();
		setter.renderer.sharedMaterial = new Material();
		setter.blazon = blazon;

		Color[] looks = { Color.red, Color.yellow, Color.gray, Color.blue };
		// The four vertex colours are the mask values red, green, blue and black. A full colouring
		// gives each vertex the matching entry of looks, which is why the expected colours are
		// looks itself.
		Mesh skin = new Mesh { vertices = new Vector3[4], colors = new Color[] { Color.red, Color.green, Color.blue, Color.black } };
		Material skinMat = new Material();
		BodyColorizer colorizer = Add<BodyColorizer>("colorized");
		colorizer.animated = Body(skin);
		colorizer.colors = looks;
		colorizer.skin = skinMat;
		BodyCustomizer custom = Add<BodyCustomizer>("custom");
		custom.animated = Body(skin);
		custom.skin = skinMat;
		// The customizer reads the same four colours through a ColorSettings asset, so its results
		// can be compared against looks like the others.
		ColorSettings cs = custom.colors = ScriptableObject.CreateInstance<ColorSettings>();
		cs.mainColor = looks[0];
		cs.hairColor = looks[1];
		cs.skinColor = looks[2];
		cs.footColor = looks[3];
		Transform tinted = Body(skin);
		tinted.gameObject.AddComponent<VertexColorizer>().colors = looks;
		GameObject picked = Add<MeshRenderer>("rock").gameObject;
		Material[] mats = { new Material(), new Material() };
		picked.AddComponent<RandomMaterial>().possibleMaterials = mats;
		GUITexture flash = Add<GUITexture>("flash");
		flash.gameObject.AddComponent<RandomizeColor>();
		// This is the flash's colour before any frame runs. RandomizeColor must have changed it
		// within the ten frames.
		Color grey = flash.color;
		Host.RunFrames(10);

		// Field on the left two columns, charge on column 1, the neutral elsewhere.
		Texture2D tex = blazon.GetBlazon();
		// In row 2, column 0 lies in the field mask only. Column 1 lies in both masks and shows
		// the charge over the field. Column 3 lies in neither mask.
		Assert.Equal(blazon.teamColors[1], tex.GetPixel(0, 2));
		Assert.Equal(blazon.teamColors[2], tex.GetPixel(1, 2));
		Assert.Equal(Color.white, tex.GetPixel(3, 2));
		Assert.NotEqual(blazon.teamColors[1], blazon.teamColors[2]);
		// The assert uses the same instance, so the setter puts the blazon's own texture on the
		// shield's shared material.
		Assert.Same(tex, setter.renderer.sharedMaterial.mainTexture);

		foreach (Transform body in new[] { colorizer.animated, custom.animated, tinted }) {
			foreach (MeshFilter mf in body.GetComponentsInChildren<MeshFilter>()) {
				// The customized body wears the character's torso (main, skin, foot) and ponytail.
				Color[] expected = body != custom.animated ? looks : mf.name == "torso" ? new[] { looks[0], looks[2], looks[3] }
					: mf.name == "hair" ? new[] { looks[1], looks[1], looks[1] } : looks;
				// For the customized torso and hair, the expected arrays have three entries, not
				// the four of the shared mask mesh. Those parts therefore end up with meshes other
				// than the one Body gave them.
				Assert.Equal(expected, mf.sharedMesh.colors);
				// The colourizer and customizer put the given skin material on every part. The
				// VertexColorizer body keeps the null material its renderers started with.
				Assert.Same(body == tinted ? null : skinMat, mf.renderer.sharedMaterial);
			}
		}
		Assert.Contains(picked.renderer.sharedMaterial, mats);
		Assert.NotEqual(grey, flash.color);
	}

	static void Turn(float dir)
	{
		// Holds player 0's horizontal axis for one frame and releases it for one. Each call is a
		// single turn, forward for a positive value and back for a negative one.
		Input.SetAxis("Horizontal_0", dir);
		Host.RunFrames(1);
		Input.SetAxis("Horizontal_0", 0);
		Host.RunFrames(1);
	}

	// A book of the given number of words "w001 ", "w002 ", ...: 90 words (450 characters) a page.
	static Book MakeBook(GameObject player, int words)
	{
		GameObject go = new GameObject("book");
		// The open clip lasts 0.5 s, which the test waits out before expecting the player to be
		// disabled.
		go.AddComponent<Animation>()["book_open"].length = 0.5f;
		go.AddComponent<AudioSource>();
		Book book = go.AddComponent<Book>();
		Scenes.Child(go.transform, "book_hinge_page");
		book.leftPage = Scenes.Child(go.transform, "left").AddComponent<TextMesh>();
		book.rightPage = Scenes.Child(go.transform, "right").AddComponent<TextMesh>();
		book.bookCamera = Scenes.Child(null, "bookCam").AddComponent<Camera>();
		// The camera starts off, so opening the book has to switch it on.
		book.bookCamera.gameObject.active = false;
		// Each word is w, three digits and a space, which is five characters. 400 words therefore
		// make 2000 characters.
		book.bookText = new TextAsset(string.Concat(Enumerable.Range(1, words).Select(i => "w" + i.ToString("000") + " ")));
		book.owner = player.GetComponent<Dude>();
		Host.RunFrames(1);

		// Entering the book's trigger and pressing attack opens it.
		player.SendMessage("OnTriggerEnter", go.AddComponent<SphereCollider>());
		Program.Press("Attack_0");
		return book;
	}

	[Fact]
	public void BookOpensTurnsPagesInPairsAndCloses()
	{
		Play.Reset();
		GameObject player = Scenes.BuildPlayer(null, 0);
		Book book = MakeBook(player, 400);
		Assert.True(book.bookCamera.gameObject.active);
		string[] lines = book.leftPage.text.Split('\n');
		// A page holds ten lines of 40 to 45 characters, broken at word ends. The left page has
		// w001 to w090, so the right page opens at w091.
		Assert.Equal(10, lines.Length);
		Assert.All(lines, l => Assert.InRange(l.Length, 40, 45));
		Assert.StartsWith("w001 ", lines[0]);
		Assert.StartsWith("w091 ", book.rightPage.text);
		Play.Seconds(0.5f);
		Assert.True(player.GetComponent<SwordzDude>().isDisabled);

		// One turn moves a whole spread of two pages, 180 words: 1 + 180 = 181.
		Turn(1);
		Assert.StartsWith("w181 ", book.leftPage.text);
		Turn(1);
		Turn(1);
		// The second turn reaches w361 with words 361 to 400. The third has no further spread to
		// go to, so nothing moves and the right page stays empty.
		Assert.StartsWith("w361 ", book.leftPage.text);
		Assert.Equal("", book.rightPage.text);
		Turn(-1);
		Assert.StartsWith("w181 ", book.leftPage.text);
		// Block closes the book. After 0.55 s, just over the 0.5 s clip, the pages and camera are
		// off and the player is enabled again.
		Program.Press("Block_0");
		Play.Seconds(0.55f);
		Assert.False(book.leftPage.gameObject.active);
		Assert.False(book.bookCamera.gameObject.active);
		Assert.False(player.GetComponent<SwordzDude>().isDisabled);

		// Just under two pages: both are on the first spread, and right stays there.
		Book shorter = MakeBook(player, 175);
		Play.Seconds(0.5f);
		// 175 words fill page one and 85 words of page two, so there is only one spread and the
		// turn leaves it in place.
		Turn(1);
		Assert.StartsWith("w001 ", shorter.leftPage.text);
		Assert.StartsWith("w091 ", shorter.rightPage.text);
	}

	[Fact]
	public void ChunkMakerAndTerrainGenLayTheirGrids()
	{
		Play.Reset();
		ChunkMaker maker = Add<ChunkMaker>("chunks");
		maker.chunkPrefab = Asset("chunk");
		// Size 3 gives a 3 by 3 grid of nine children named x,z and placed at (x, 0, z). The child
		// 2,1 therefore sits at (2, 0, 1).
		maker.size = 3;
		GameObject land = new GameObject("land");
		land.transform.position = new Vector3(10, 0, 0);
		TerrainGen gen = land.AddComponent<TerrainGen>();
		gen.blockPrefab = Asset("block");
		gen.treePrefab = Asset("tree");
		gen.progress = Add<GUIText>("progress");
		// A 5 by 4 block grid is offset by the land's position. The last of the 20 blocks is at x
		// 10 + 4 = 14 and z 3, and the progress text ends with the count.
		gen.dimensions = new Vector3(5, 4, 0);
		Host.RunFrames(1);

		Assert.Equal(9, maker.transform.childCount);
		Assert.Equal(new Vector3(2, 0, 1), maker.transform.Find("2,1").position);
		Transform[] blocks = land.transform.Cast<Transform>().Where(t => t.name == "block(Clone)").ToArray();
		Assert.Equal(20, blocks.Length);
		Assert.Equal(new Vector3(14, 0, 3), blocks[19].position);
		Assert.Equal("Generating Terrain\n20", gen.progress.text);
	}

	[Fact]
	public void PresentationFollowsTheCameraAndThePlayer()
	{
		Play.Reset();
		GameObject player = new GameObject("player");
		player.tag = "Player";
		player.transform.position = new Vector3(2, 0, 3);
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(2, 12, -7);
		cam.transform.rotation = Quaternion.Euler(50, 0, 0);
		SmoothCoOpFollow follow = cam.AddComponent<SmoothCoOpFollow>();
		follow.offset = new Vector3(0, 12, -10);
		follow.targets = new[] { player.transform };

		CameraSwitcher switcher = Add<CameraSwitcher>("switcher");
		switcher.cameras = Enumerable.Range(0, 3).Select(i => new GameObject("cam" + i).transform).ToArray();
		switcher.cameras[1].gameObject.active = switcher.cameras[2].gameObject.active = false;
		switcher.switchKey = KeyCode.C;
		Transform sprite = new GameObject("sprite").transform;
		sprite.gameObject.AddComponent<MeshRenderer>();
		sprite.gameObject.AddComponent<Billboard>();
		Transform anchor = new GameObject("anchor").transform;
		// The anchor is ten units straight ahead of the camera. Its label must come out at x and y
		// 0.5.
		anchor.position = cam.transform.position + cam.transform.forward * 10;
		GUIWorldToScreen label = Scenes.Child(anchor, "label").AddComponent<GUIWorldToScreen>();
		label.transform.localPosition = Vector3.zero;
		IsometricAudioListener ears = Add<IsometricAudioListener>("ears");
		// The ears must end at the player's (2, 0, 3) raised by this offset, which is (2, 1, 3),
		// and take the camera's rotation.
		ears.offset = Vector3.up;
		Light torch = Add<Light>("torch");
		torch.intensity = 2;
		LightFlicker flicker = torch.gameObject.AddComponent<LightFlicker>();
		// The curve runs from 1 at time 0 to 0 at time 1. After 25 frames the torch, set to 2,
		// must read 1.
		flicker.flicker = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		Label3D sign = Add<Label3D>("sign");
		sign.gameObject.AddComponent<TextMesh>();
		sign.text = "Shop";
		Weather rain = Add<Weather>("rain");
		rain.camera = follow;
		Host.RunFrames(25);

		Assert.Equal(cam.transform.rotation, sprite.rotation);
		Assert.Equal(0.5f, label.transform.position.x, 3);
		Assert.Equal(0.5f, label.transform.position.y, 3);
		Assert.Equal(new Vector3(2, 1, 3), ears.transform.position);
		Assert.Equal(cam.transform.rotation, ears.transform.rotation);
		Assert.Equal(1f, torch.intensity, 3);
		Assert.Equal("Shop", sign.GetComponent<TextMesh>().text);
		Assert.Equal(45f, sign.transform.eulerAngles.y, 3);
		Assert.Equal(new Vector3(2, 5, 3), rain.transform.position);
		// Each press and release of C shows the next camera and wraps from the last back to the
		// first. The order is 1, 2 and then 0, with only that camera active.
		foreach (int shown in new[] { 1, 2, 0 }) {
			Input.SetKey(KeyCode.C, true);
			Host.RunFrames(1);
			Input.SetKey(KeyCode.C, false);
			Host.RunFrames(1);
			Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == shown), switcher.cameras.Select(c => c.gameObject.active));
		}
	}

	[Fact]
	public void TriggersAndSpawnersInTheDungeon()
	{
		Play.Reset();
		Host.StartScene(Scenes.Dungeon);
		// The settings, with two players, are added after the scene has started.
		Add<GameSettings>("GameSettings").activePlayers = new[] { true, true, false, false };
		Transform wrongSide = Scenes.Child(GameObject.Find("StartChunk").transform, "side_left").transform;
		// This side requires input 90, and its wall child must still be there after two frames.
		wrongSide.gameObject.AddComponent<ProcgenSubtractor>().requiredInput = 90;
		Scenes.Child(wrongSide, "wall");
		TutorialSetup tutorial = Add<TutorialSetup>("tutorial");
		tutorial.InstructionsButton = Scenes.Child(null, "buttons").transform;
		tutorial.InstructionsMouse = Scenes.Child(null, "mouse").transform;
		LevelSpawner level = Add<LevelSpawner>("levelSpawn");
		level.prefabs = new[] { Asset("imp"), Asset("ogre") };
		PrefabSpawner spawner = Add<PrefabSpawner>("spawner");
		spawner.prefab = Asset("barrel");
		// The spawner waits one second. There is no barrel after the first two frames, and there
		// is one at the spawner's position after Play.Seconds(1).
		spawner.delay = 1;
		spawner.transform.position = new Vector3(3, 0, 4);
		TriggerArea tutorialEnd = Add<TriggerArea>("tutorialEnd");
		tutorialEnd.triggerOnTag = "Player";
		tutorialEnd.recipient = GameObject.Find("Director").transform;
		tutorialEnd.message = "OnTutorialComplete";
		AllPlayerTriggerArea exit = Add<AllPlayerTriggerArea>("exit");
		exit.triggerOnTag = "Player";
		// The exit needs every active player inside. Player 1 alone brings up nothing, and player
		// 2 joining brings up LevelCompleteText.
		exit.sendToDirector = true;
		exit.message = "OnLevelComplete";
		Host.RunFrames(2);

		// The start room's back side (180) opens for the side room; the left one stays shut.
		Assert.Null(GameObject.Find("side_back"));
		Assert.NotNull(wrongSide.Find("wall"));
		Assert.NotNull(GameObject.Find("imp(Clone)"));
		// The level spawner has made an imp from its prefabs and is itself gone.
		Assert.Null(GameObject.Find("levelSpawn"));
		Assert.NotNull(GameObject.Find("buttons"));
		// The tutorial keeps the button instructions and removes the mouse ones.
		Assert.Null(GameObject.Find("mouse"));
		GameObject p1 = GameObject.Find("Dude_P1"), p2 = GameObject.Find("Dude_P2");
		Assert.Equal(10, p1.GetComponent<Damageable>().Health);
		Assert.Null(GameObject.Find("barrel(Clone)"));
		Play.Seconds(1);
		Assert.Equal(new Vector3(3, 0, 4), GameObject.Find("barrel(Clone)").transform.position);

		Assert.Equal(0, PlayerPrefs.GetInt("TutorialComplete"));
		tutorialEnd.SendMessage("OnTriggerEnter", p1.collider);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialComplete"));
		exit.SendMessage("OnTriggerEnter", p1.collider);
		Assert.Null(GameObject.Find("LevelCompleteText"));
		exit.SendMessage("OnTriggerEnter", p2.collider);
		Assert.NotNull(GameObject.Find("LevelCompleteText"));
		Host.RunFrames(1);
		// One frame after it fired, the tutorial trigger is gone.
		Assert.Null(GameObject.Find("tutorialEnd"));
	}
}
