/*
 * Plays the arcade title scene through button presses and game time. Three presses join players 1,
 * 2 and 4, and the countdown then loads the dungeon. On a fresh title, Coin loads 6_asgard
 * instead.
 */
using UnityEngine;
using Xunit;

public class ArcadeTests
{
	// The arcade title scene as it would hold Director_title_arcade.
	static Director_title_arcade Build()
	{
		Play.Reset();
		Director_title_arcade title = Scenes.BuildArcadeTitle();
		Host.RunFrames(1);
		return title;
	}

	[Fact]
	public void ArcadeTitleJoinsPlayersStartsTheLevelAndCoinLoadsAsgard()
	{
		Director_title_arcade title = Build();
		Assert.False(title.pedestalRoot.Find("Player1").gameObject.active);
		Program.Press("Start_1");
		Program.Press("Attack_2");
		Program.Press("Block_4");
		GameSettings settings = GameSettings.GetSingleton();
		Assert.Equal(new bool[] { true, true, false, true }, settings.activePlayers);
		Assert.True(title.pedestalRoot.Find("Player4").gameObject.active);
		Assert.False(title.pedestalRoot.Find("Player3").gameObject.active);
		Assert.Equal(3, title.audio.playedOneShots.Count);
		Play.Seconds(1);
		Assert.InRange(title.timerMeter.guiText.text.Length, 3, 7);
		Assert.NotEqual(Scenes.Dungeon, Application.loadedLevelName);
		// The dungeon loads between 1 and 2.1 seconds after the joins, and the settings object
		// outlives the load with player 4 still active.
		Play.Seconds(1.1f);
		Assert.Equal(Scenes.Dungeon, Application.loadedLevelName);
		Assert.True(settings != null && settings.activePlayers[3]);

		Build();
		Program.Press("Coin");
		Assert.Equal("6_asgard", Application.loadedLevelName);
	}
}
