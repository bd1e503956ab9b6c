/*
 * Drives attacks through taps and button presses, or calls game.onHitEnemy and onHitPlayer
 * directly, then checks what has happened after waited frames: the delay before a shot, the
 * cooldown between taps, each gun's projectile, damage, shock and death states. Waits are chained,
 * so the time behind each assertion is the sum of the waits since the action it checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AttackTests : Play {
	/// <summary>
	/// Shorthand for the gun most checks deal.
	/// </summary>
	static GameController.GunType missile = GameController.GunType.missile;

	[Fact]
	public void aTapOnAnEnemyTurnsTheHeadAndFiresHalfASecondLaterFromTheSpawnPointsInTurn() {
		load("Match01");
		EnemyMech watcher = enemy("Watcher");
		float facing = Vector3.Dot(player.headPivot.forward, (watcher.targetPoint.position - player.headPivot.position).normalized);
		tap(watcher.targetPoint.position);
		Assert.Same(watcher.targetPoint, player.target);
		// The shot must not exist 0.46 s after the tap but must exist by 0.5 s.
		run("wait 0.46");
		Assert.Empty(shots());
		run("wait 0.04");
		Assert.True(Vector3.Distance(player.listOfSpanwPoints[0].position, shots().Single().transform.position) < 0.5f);
		// A larger dot product than the one taken before the tap means the head pivot has turned
		// toward the target.
		Assert.True(Vector3.Dot(player.headPivot.forward, (watcher.targetPoint.position - player.headPivot.position).normalized) > facing);
		run("wait 0.5");
		// This tap comes 1 s after the first, and its shot starts at the second spawn point, so
		// shots take the points in turn.
		tap(watcher.targetPoint.position);
		run("wait 0.52");
		Assert.True(Vector3.Distance(player.listOfSpanwPoints[1].position, shots().Last().transform.position) < 0.5f);
	}

	[Fact]
	public void tapsWithinTheCooldownFireNothingAndTheTargetDrops2sAfterTheLastAcceptedTap() {
		load("Match01");
		Transform seeker = enemy("Seeker").targetPoint;
		tap(seeker.position);
		run("wait 0.6");
		// The tap at 0.6 s is refused: a shot for it would have appeared by about 1.1 s, yet at
		// 1.2 s there is only the first shot.
		tap(seeker.position);
		run("wait 0.6");
		Assert.Single(shots());
		// The tap at 1.2 s is accepted, so the target must still hold at 2.2 s and be gone by 3.3
		// s, bracketing 3.2 s, two seconds after it.
		tap(seeker.position);
		run("wait 1");
		Assert.Same(seeker, player.target);
		run("wait 1.1");
		Assert.Null(player.target);
	}

	[Fact]
	public void eachGunFiresItsOwnShot() {
		load("Match01");
		Transform walker = enemy("Walker").targetPoint;
		press("DoubleMissile");
		tap(walker.position);
		run("wait 0.55");
		// The double missile puts its two shots about one unit apart.
		Assert.InRange(Vector3.Distance(shots()[0].transform.position, shots()[1].transform.position), 0.9f, 1.1f);
		press("Seeker");
		// The 0.5 s wait after each press keeps the next tap out of the previous shot's cooldown.
		run("wait 0.5");
		tap(walker.position);
		run("wait 0.55");
		Assert.Same(walker, shots().Last().GetComponent<Missile>().target);
		press("Shocker");
		run("wait 0.5");
		tap(walker.position);
		run("wait 0.55");
		Assert.NotNull(shots().Last().GetComponent<Shocker>());
	}

	[Fact]
	public void aShotTurnsItsColliderOnAfterAFifthOfASecondAndExplodesOnTheEnemyItHits() {
		load("Match01");
		EnemyMech walker = enemy("Walker");
		press("Seeker");
		tap(walker.targetPoint.position);
		run("wait 0.52");
		GameObject shot = shots().Single();
		// At 0.52 s the shot exists with its collider off; at 0.76 s, more than 0.2 s after it
		// fired, the collider is on.
		Assert.False(shot.collider.enabled);
		run("wait 0.24");
		Assert.True(shot.collider.enabled);
		run("wait 2");
		// One missile leaves the walker at 80 life, removes the shot and leaves an object named
		// Explosion.
		Assert.Equal(80, walker.life);
		Assert.Empty(shots());
		Assert.NotNull(GameObject.Find("Explosion"));
	}

	[Fact]
	public void anEnemyLosesLifeToMissilesFreezesUnderShockAndDiesAtZero() {
		load("Match01");
		EnemyMech walker = enemy("Walker");
		game.onHitEnemy(walker.gameObject, missile);
		// One missile gives 80 life, the hit state and a lifebar y scale of 1.6.
		Assert.Equal((80f, GameController.MechStatus.hit, 1.6f), (walker.life, walker.mechStatus, walker.lifebar.lifebarBlue.localScale.y));
		run("wait 0.52");
		// The hit state is over within 0.52 s.
		Assert.Equal(GameController.MechStatus.walk, walker.mechStatus);
		game.onHitEnemy(walker.gameObject, GameController.GunType.shocker);
		run("wait 0.5");
		Assert.Equal(GameController.MechStatus.inative, walker.mechStatus);
		Assert.Same(walker.shockMaterial, walker.listOfRedender[0].material);
		Assert.True(walker.soundShock.isPlaying);
		Assert.NotEqual(Vector2.zero, walker.lighting.renderer.material.mainTextureOffset);
		Vector3 frozen = walker.transform.position;
		run("wait 0.4");
		Assert.Equal(frozen, walker.transform.position);
		run("wait 0.12");
		// By 1.02 s after the shock the walker walks again with its own material back and the
		// shock sound stopped.
		Assert.Equal(GameController.MechStatus.walk, walker.mechStatus);
		Assert.NotSame(walker.shockMaterial, walker.listOfRedender[0].material);
		Assert.False(walker.soundShock.isPlaying);
		// Four more missiles take the 80 left to 0.
		for (int i = 0; i < 4; i++) game.onHitEnemy(walker.gameObject, missile);
		run("wait 0.52");
		Assert.Equal((GameController.MechStatus.die, GameController.LAYER_DEAD_MECH), (walker.mechStatus, walker.gameObject.layer));
		run("wait 3.1");
		// The dying mech turns inative by 3.62 s after the killing hits.
		Assert.Equal(GameController.MechStatus.inative, walker.mechStatus);
		game.onHitEnemy(walker.gameObject, missile);
		// A hit on a dead mech keeps life at 0 and does not change its state.
		Assert.Equal((0f, GameController.MechStatus.inative), (walker.life, walker.mechStatus));
	}

	[Fact]
	public void aShotTouchingTwoCollidersAtOnceExplodesOnce() {
		load("Match01");
		foreach (GameObject prefab in new[] { player.prefabShotMissile, player.prefabShotShocker }) {
			// Each prefab is placed at a fixed point, held still and armed at once; exactly one
			// Explosion must follow within two frames.
			GameObject shot = (GameObject)Object.Instantiate(prefab, new Vector3(12, 0.1f, -6), Quaternion.identity);
			((dynamic)shot.GetComponent<MonoBehaviour>()).speed = 0f;
			shot.collider.enabled = true;
			run("wait 0.04");
			Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "Explosion");
			// Removing the explosion and running a frame lets the next prefab's count start from
			// none.
			Object.Destroy(GameObject.Find("Explosion"));
			run("wait 0.02");
		}
	}

	[Fact]
	public void aSecondShockOrAShockInTheHitWindowStillEndsAndADeathDuringAShockStands() {
		load("Match01");
		EnemyMech walker = enemy("Walker");
		// Each hit deals the same gun to walker and player, so both must show matching states.
		void hit(GameController.GunType gun) {
			game.onHitEnemy(walker.gameObject, gun);
			game.onHitPlayer(player.gameObject, gun);
		}
		(GameController.MechStatus, GameController.MechStatus, bool) now() => (walker.mechStatus, player.mechStatus, player.playerAI.canMove);
		GameController.GunType shocker = GameController.GunType.shocker;
		hit(shocker);
		run("wait 0.5");
		hit(shocker);
		run("wait 1.1");
		// Shocks at 0 and 0.5 s must both have ended by 1.6 s.
		Assert.Equal((GameController.MechStatus.walk, GameController.MechStatus.idle, true), now());
		hit(missile);
		run("wait 0.2");
		// A shock 0.2 s after a missile, inside its hit state, must still freeze both and end by
		// 1.1 s later.
		hit(shocker);
		run("wait 0.4");
		Assert.Equal((GameController.MechStatus.inative, GameController.MechStatus.inative, false), now());
		run("wait 0.7");
		Assert.Equal((GameController.MechStatus.walk, GameController.MechStatus.idle, true), now());
		hit(shocker);
		// Both already lost 20 to the earlier missile, so four more reach 0 during the shock, and
		// at 1.3 s, past the shock's end, both stay dead.
		for (int i = 0; i < 4; i++) hit(missile);
		run("wait 1.3");
		Assert.Equal((GameController.MechStatus.die, GameController.MechStatus.die, false), now());
	}
}
