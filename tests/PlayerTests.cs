/*
 * Checks the player's hits, death and the victory sequence, dealing damage through
 * game.onHitPlayer and onHitEnemy rather than through shots.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Play {
	[Fact]
	public void thePlayerLosesLifeToHitsAndAtZeroTheCameraFliesToTheFinishBeforeTheFailedMenu() {
		load("Match01");
		game.onHitPlayer(player.gameObject, GameController.GunType.shocker);
		Assert.Equal(GameController.MechStatus.inative, player.mechStatus);
		run("wait 1.1");
		Assert.Equal(GameController.MechStatus.idle, player.mechStatus);
		// Five missiles take the player from 100 to 0 at 20 each.
		for (int i = 0; i < 5; i++) game.onHitPlayer(player.gameObject, GameController.GunType.missile);
		Assert.Equal((0f, GameController.MechStatus.hit, 0f), (player.life, player.mechStatus, player.lifebar.lifebarBlue.localScale.y));
		run("wait 0.52");
		SmoothFollow3D follow = Camera.main.GetComponent<SmoothFollow3D>();
		// About half a second later the player is dead, time runs at 0.75 and the 3D follow camera
		// takes over.
		Assert.Equal((GameController.MechStatus.die, 0.75f, true, false), (player.mechStatus, Time.timeScale, follow.enabled, Camera.main.GetComponent<SmoothFollow2D>().enabled));
		Assert.Same(player.finishCameraPivot, follow.target);
		run("wait 3.9");
		// The failed menu opens between 3.9 and 4.1 s of waiting.
		Assert.False(game.menuFailed.activeSelf);
		run("wait 0.2");
		Assert.True(game.menuFailed.activeSelf);
	}

	[Fact]
	public void anInvinciblePlayerLosesNoLife() {
		load("Match01");
		player.isInvincible = true;
		game.onHitPlayer(player.gameObject, GameController.GunType.missile);
		Assert.Equal(100, player.life);
	}

	[Fact]
	public void victoryWaitsForEveryEnemyThenComesInSlowMotionWithTheMenu4sLater() {
		load("Match01");
		foreach (string name in new[] { "Watcher", "Walker", "Seeker" }) {
			for (int i = 0; i < 5; i++) game.onHitEnemy(enemy(name).gameObject, GameController.GunType.missile);
			run("wait 0.6");
			// Only the Seeker, the last enemy killed, slows time to 0.75.
			Assert.Equal(name == "Seeker" ? 0.75f : 1f, Time.timeScale);
		}
		Assert.Equal(40, Camera.main.fieldOfView);
		Assert.Same(enemy("Seeker").finishCameraPivot, Camera.main.GetComponent<SmoothFollow3D>().target);
		run("wait 5");
		// The victory menu opens between 5 and 5.4 s later, with time back at 1.
		Assert.False(game.menuVictory.activeSelf);
		run("wait 0.4");
		Assert.True(game.menuVictory.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}
}
