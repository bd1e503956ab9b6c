/*
 * Checks scene setup: the bonus item's PlayerPrefs switch, hidden debug markers, the HUD frame's
 * size, layers on a dying mech and a footstep trigger.
 */
using UnityEngine;
using Xunit;

public class SceneTests : Play {
	[Fact]
	public void anItemShowsOnlyWhenItsPlayerPrefsValueIsAbove0() {
		// PlayerPrefs keep values in memory across loads, so both values are set before each load.
		PlayerPrefs.SetInt("BONUS_ITEM", 1);
		load("Match01");
		Assert.True(Scenes.item.activeSelf);
		PlayerPrefs.SetInt("BONUS_ITEM", 0);
		load("Match01");
		Assert.False(Scenes.item.activeSelf);
	}

	[Fact]
	public void debugMarkersHideInPlayUnlessDebugModeIsOn() {
		load("Match01");
		Assert.False(GameObject.Find("PlayerTargetPoint").renderer.enabled);
		// Host.load without a wait lets debubModeOn be set before any frame runs.
		Host.load("Match01");
		get<HideOnPlay>("PlayerTargetPoint").debubModeOn = true;
		run("wait 0.1");
		Assert.True(GameObject.Find("PlayerTargetPoint").renderer.enabled);
	}

	[Fact]
	public void theHudFrameTakesTheScreenSize() {
		load("Match01");
		// 960 by 640 is the screen size the engine reports.
		Assert.Equal(new Vector3(960, 640, 1), GameObject.Find("HUDFrame").transform.localScale);
	}

	[Fact]
	public void aPinnedLayerStaysWhenItsDeadMechMovesToTheDeadLayer() {
		load("Match01");
		for (int i = 0; i < 5; i++) game.onHitEnemy(enemy("Seeker").gameObject, GameController.GunType.missile);
		run("wait 0.6");
		// The Seeker moves to the dead layer while its Shadow stays on layer 0.
		Assert.Equal((GameController.LAYER_DEAD_MECH, 0), (enemy("Seeker").gameObject.layer, GameObject.Find("Shadow").layer));
	}

	[Fact]
	public void aFootstepSoundsWhenTheMechEntersTheStepsTrigger() {
		load("Match01");
		AudioSource steps = get<AudioSource>("Steps");
		Assert.False(steps.isPlaying);
		tap(new Vector3(4, 0, 0));
		run("wait 1");
		Assert.True(steps.isPlaying);
	}
}
