/*
 * Presses menu buttons and checks the scene each opens, the delay through LoadScene and the time
 * scale around the pause menu.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play {
	[Fact]
	public void startButtonOpensTheMatchThroughTheLoadingScene() {
		load("MainMenu");
		press("Start");
		Assert.Equal("LoadScene", Application.loadedLevelName);
		// LoadScene stays between 4.8 and 5.1 s before Match01 opens.
		run("wait 4.8");
		Assert.Equal("LoadScene", Application.loadedLevelName);
		run("wait 0.3");
		Assert.Equal("Match01", Application.loadedLevelName);
	}

	[Fact]
	public void thanksButtonGoesBackToTheMainMenu() {
		load("Thanks");
		press("MainMenu");
		run("wait 5.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void pauseStopsTimeAndResumeRestoresTheScaleBeforeIt() {
		load("Match01");
		Time.timeScale = 0.75f;
		press("Pause");
		Assert.True(game.menuPause.activeSelf);
		Assert.Equal(0, Time.timeScale);
		press("Resume");
		Assert.False(game.menuPause.activeSelf);
		// Resume restores 0.75, the scale set before the pause, not 1.
		Assert.Equal(0.75f, Time.timeScale);
	}

	[Fact]
	public void menuButtonsOpenTheirScenesAtFullSpeed() {
		load("Match01");
		press("Pause");
		press("MainMenu");
		// Leaving from the paused menu sets the time scale from 0 back to 1 and stores the next
		// scene under NEXT_SCENE_NAME.
		Assert.Equal(("LoadScene", 1f, "MainMenu"), (Application.loadedLevelName, Time.timeScale, PlayerPrefs.GetString("NEXT_SCENE_NAME")));
		load("Match01");
		press("Pause");
		press("Restart");
		Assert.Equal("Match01", PlayerPrefs.GetString("NEXT_SCENE_NAME"));
		load("Match01");
		// The victory and failed menus are opened directly, without playing the match out.
		game.showMenuVictory();
		press("NextMatch");
		Assert.Equal("Thanks", PlayerPrefs.GetString("NEXT_SCENE_NAME"));
		load("Match01");
		game.showMenuFailed();
		press("TryAgain");
		run("wait 5.1");
		Assert.Equal("Match01", Application.loadedLevelName);
	}
}
