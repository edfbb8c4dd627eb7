/*
 * Drives the title scene through its menus, buttons and saved preferences, and checks what each
 * action changes. Most tests begin with StartTitle, which clears play state, seeds the saved gold
 * and returns the scene's director. Tests then act either by calling the director's handlers
 * directly or by pressing inputs, advance frames or seconds, and read back the loaded level,
 * PlayerPrefs, GameSettings and named scene objects. The last test builds its GUI objects by hand
 * instead of loading a scene.
 */
using UnityEngine;
using Xunit;

// Jobs 1 and 3: the title screen and its menus, played through the player's buttons.
public class TitleTests
{
	/// <summary>
	/// Play.Reset runs before the gold is written, so each test starts from only this seeded value.
	/// The director is looked up after two frames, and the cast yields null if none is found.
	/// </summary>
	static Director_title StartTitle(int gold)
	{
		Play.Reset();
		PlayerPrefs.SetInt("totalGold", gold);
		Host.StartScene(Scenes.Title);
		Host.RunFrames(2);
		return Object.FindObjectOfType(typeof(Director_title)) as Director_title;
	}

	[Fact]
	public void TitleShowsGoldUnlocksAndBeginsPlayAtAPaidDepth()
	{
		Director_title title = StartTitle(120);
		Assert.Equal("Gold: 120", GameObject.Find("gold").guiText.text);
		// With fresh prefs, depth 1 and the longsword are already unlocked once the title has
		// started.
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked_depth"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked_weapon_longsword"));

		title.SetGameType("single");
		// The depth goes through SendMessage as the string "3", while other tests call OnBeginPlay
		// with an int, so both forms start play.
		title.SendMessage("OnBeginPlay", "3");
		Host.RunFrames(1);
		Assert.Equal(Scenes.Dungeon, Application.loadedLevelName);
		// 120 gold minus the 20 left shows that depth 3 costs 100 here.
		Assert.Equal(20, PlayerPrefs.GetInt("totalGold"));
		GameSettings settings = GameSettings.GetSingleton();
		Assert.Equal(3, settings.dungeonLevel);
		Assert.True(settings.singlePlayer && settings.activePlayers[0]);
		Assert.Equal("broadsword", settings.playerWeaponNames[1]);
	}

	[Fact]
	public void ADepthTheGoldCantPayPlaysTheErrorSoundAndLoadsNothingThenDepthOneStarts()
	{
		Director_title title = StartTitle(10);
		title.SetGameType("single");
		// Depth 2 with only 10 gold must be refused: the scene stays on the title and the gold is
		// unchanged.
		title.OnBeginPlay(2);
		Host.RunFrames(1);
		Assert.Equal(Scenes.Title, Application.loadedLevelName);
		Assert.Equal(10, PlayerPrefs.GetInt("totalGold"));
		Assert.Contains(title.errorSound, title.audio.playedOneShots);

		// The free depth 1 still starts.
		title.OnBeginPlay(1);
		Host.RunFrames(1);
		Assert.Equal(Scenes.Dungeon, Application.loadedLevelName);
	}

	[Fact]
	public void TutorialAndVersusLoadTheirOwnLevels()
	{
		Director_title title = StartTitle(0);
		// Turning on the tutorial sends single play to the tutorial level instead of the dungeon.
		title.enableTutorial = true;
		title.SetGameType("single");
		title.OnBeginPlay(1);
		Host.RunFrames(1);
		Assert.Equal("3_tutorialgard", Application.loadedLevelName);

		// The title is started again so the versus run does not begin from the tutorial level.
		title = StartTitle(0);
		title.SetGameType("versus");
		title.OnBeginPlay(1);
		Host.RunFrames(1);
		Assert.Equal("6_asgard", Application.loadedLevelName);
	}

	[Fact]
	public void CoopPlayersJoinWithStartAndTheCountdownOpensTheDepthMenu()
	{
		Director_title title = StartTitle(0);
		title.SetGameType("coop");
		// "Start_2" joins the second player, so index 1 of activePlayers is set.
		Program.Press("Start_2");
		Assert.True(GameSettings.GetSingleton().activePlayers[1]);
		Assert.True(GameObject.Find("Pedestals/Player2") != null);
		Assert.Contains(title.joinSound, title.audio.playedOneShots);
		Assert.False(GameObject.Find("DepthMenu") != null);

		// At 2.5 s the countdown text is 10 characters long, and by 5.5 s the depth menu has
		// replaced the main menu.
		Play.Seconds(2.5f);
		Assert.Equal(10, GameObject.Find("timer").guiText.text.Length);
		Play.Seconds(3);
		Assert.True(GameObject.Find("DepthMenu") != null);
		Assert.False(GameObject.Find("MainMenu") != null);
	}

	[Fact]
	public void MusicLanguageCreditsAndSelect()
	{
		Director_title title = StartTitle(0);
		Assert.True(title.audio.isPlaying);
		title.OnToggleMusic();
		Assert.False(title.audio.isPlaying);
		// Turning the music off stores 1 under musicDisabled, and turning it on again restarts
		// playback.
		Assert.Equal(1, PlayerPrefs.GetInt("musicDisabled"));
		title.OnToggleMusic();
		Assert.True(title.audio.isPlaying);

		// Credits and "press start" take turns every 10 s; select goes back to the menu.
		Play.Seconds(10.1f);
		// At 10.1 s credits replace "press start", and they switch back at 20.1 s.
		Assert.True(GameObject.Find("credits") != null);
		Assert.False(GameObject.Find("pressStart") != null);
		Play.Seconds(10);
		Assert.False(GameObject.Find("credits") != null);
		Assert.True(GameObject.Find("pressStart") != null);
		Play.Seconds(10);
		Program.Press("Attack_1");
		Play.Seconds(20);
		Assert.False(GameObject.Find("credits") != null);

		// Changing the language stores it and reloads level 0, and three frames later the gold
		// label is in Cyrillic.
		title.OnChangeLanguage("ru");
		Host.RunFrames(3);
		Assert.Equal("ru", PlayerPrefs.GetString("language"));
		Assert.Equal(0, Application.loadedLevel);
		Assert.Matches("[А-Яа-я]", GameObject.Find("gold").guiText.text);

		// A later scene's LocalizationInit with its field left empty keeps the title's choice.
		new GameObject("init").AddComponent<LocalizationInit>();
		Host.RunFrames(1);
		Assert.Matches("[А-Яа-я]", Localization.Get("depth"));
		// Localization is set back to English so later tests do not start in Russian.
		Localization.SetLanguage("en");
	}

	[Fact]
	public void MenusMoveSelectAndShowOnlyUnlockedDepths()
	{
		Play.Reset();
		// Three unlocked depths should give exactly three depth buttons.
		PlayerPrefs.SetInt("unlocked_depth", 3);
		Host.StartScene(Scenes.Title);
		Host.RunFrames(2);
		GUIMenuChooser chooser = GameObject.Find("Menus").GetComponent<GUIMenuChooser>();
		Transform selector = chooser.selector;
		Transform menus = chooser.transform;

		// Down moves to the next button, up back; holding the stick steps once.
		Input.SetAxis("Vertical_1", -1);
		Host.RunFrames(3);
		Input.SetAxis("Vertical_1", 0);
		Host.RunFrames(1);
		Assert.Equal(menus.Find("MainMenu/button_2").position, selector.position);
		Input.SetAxis("Vertical_1", 1);
		Host.RunFrames(1);
		Input.SetAxis("Vertical_1", 0);
		// No frame runs after the axis is released, so the selector has already moved back on the
		// previous frame.
		Assert.Equal(menus.Find("MainMenu/button_1").position, selector.position);

		// Attack_0 on the first main-menu button opens the depth menu.
		Program.Press("Attack_0");
		Host.RunFrames(2);
		Assert.Equal("Depth 3", menus.Find("DepthMenu/button_3/text").guiText.text);
		Assert.True(menus.Find("DepthMenu/button_4") == null);
		Assert.True(menus.Find("DepthMenu/button_5") == null);
	}

	[Fact]
	public void GuiButtonsClickToggleCycleAndOutline()
	{
		Play.Reset();
		// The clickable button has no recipient field set, so it must find this object by its
		// name. With a Translator on it, the argument "depth" ends up shown as "Depth".
		GameObject recipient = new GameObject("Director");
		recipient.AddComponent<GUIText>();
		recipient.AddComponent<Translator>();
		GameObject button = new GameObject("textureButton");
		button.transform.position = new Vector3(0.5f, 0.5f, 0);
		button.AddComponent<GUITexture>().pixelInset = new Rect(-50, -20, 100, 40);
		GUITextureButton clickable = button.AddComponent<GUITextureButton>();
		clickable.message = "SetText";
		clickable.argument = "depth";
		GUIToggleButton toggle = button.AddComponent<GUIToggleButton>();
		toggle.onTexture = new Texture2D(1, 1);
		toggle.offTexture = new Texture2D(1, 1);
		GUIToggleListButton list = new GameObject("list").AddComponent<GUIToggleListButton>();
		list.gameObject.AddComponent<GUITexture>();
		list.textures = new Texture2D[] { new Texture2D(1, 1), new Texture2D(1, 1) };
		list.arguments = new string[] { "single", "versus" };
		list.recipient = recipient.transform;
		list.message = "SetText";
		GUIText text = new GameObject("label").AddComponent<GUIText>();
		GUITextOutline outline = new GameObject("outline").AddComponent<GUITextOutline>();
		outline.outlineFont = new Font { name = "outline" };
		outline.textObjs = new GUIText[] { text };
		Host.RunFrames(1);

		// A click inside the texture reaches the recipient found by name and flips the toggle.
		Input.mousePosition = new Vector3(530, 390, 0);
		Input.SetMouseButton(0, true);
		Host.RunFrames(1);
		Input.SetMouseButton(0, false);
		Assert.Same(toggle.onTexture, button.guiTexture.texture);
		Assert.True(toggle.isToggled);
		Assert.Equal("Depth", recipient.guiText.text);

		list.OnClicked();
		// Two clicks on a two-entry list wrap back to index 0 and send "single".
		list.OnClicked();
		Assert.Same(list.textures[0], list.guiTexture.texture);
		Assert.Equal("single", recipient.guiText.text);
		// The outline adds four child texts under the label. Child 1 is shifted by (0, -2) and
		// child 3 uses the outline font.
		Assert.Equal(4, text.transform.childCount);
		Assert.Equal(new Vector2(0, -2), text.transform.GetChild(1).guiText.pixelOffset);
		Assert.Same(outline.outlineFont, text.transform.GetChild(3).guiText.font);
	}
}
