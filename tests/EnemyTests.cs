/*
 * Watches enemies over waited frames: patrol order, aiming and firing at the player, line of
 * sight, chasing, keeping distance, and a path cut to one waypoint.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EnemyTests : Play {
	[Fact]
	public void aWalkerPatrolsItsWaypointsBackAndForth() {
		load("Match01");
		EnemyMech walker = enemy("Walker");
		// Records each new patrol target, sampling every 0.1 s for 9 s; the expected 1, 2, 1, 0, 1
		// shows the walker turning back at each end.
		List<string> order = new List<string> { walker.enemyAI.target.gameObject.name };
		for (int i = 0; i < 90; i++) {
			run("wait 0.1");
			if (walker.enemyAI.target.gameObject.name != order[order.Count - 1]) order.Add(walker.enemyAI.target.gameObject.name);
		}
		Assert.Equal(new[] { "Waypoint1", "Waypoint2", "Waypoint1", "Waypoint0", "Waypoint1" }, order);
		Assert.False(GameObject.Find("Waypoint0").renderer.enabled);
	}

	[Fact]
	public void anEnemyWithThePlayerInRangeAndInSightTracksItAndFiresOnCooldown() {
		load("Match01");
		EnemyMech walker = enemy("Walker");
		tap(new Vector3(10, 0, 6));
		// Up to 400 frames, 8 s, until the first hit lands; the head must then face the player
		// within about 8 degrees, since acos 0.99 is 8.1 degrees.
		for (int i = 0; i < 400 && player.life == 100; i++) run("wait 0.02");
		Assert.True(Vector3.Dot(walker.headPivot.forward, (walker.playerTargetPoint.position - walker.headPivot.position).normalized) > 0.99f);
		run("wait 1.5");
		// The next 20-point hit lands between 1.5 and 2.5 s after the first.
		Assert.Equal(80, player.life);
		run("wait 1");
		Assert.Equal(60, player.life);
	}

	[Fact]
	public void noEnemyFiresThroughAWall() {
		load("Match01");
		tap(new Vector3(5, 0, -2.5f));
		run("wait 5");
		// The player stands within 9 units of the Watcher yet is unhurt and unshot after 5 s.
		Assert.True(Vector3.Distance(enemy("Watcher").viewPivot.position, player.transform.position) < 9);
		Assert.Equal(100, player.life);
		Assert.Empty(shots());
	}

	[Fact]
	public void aSeekerChasesThePlayerFromItsFirstSighting() {
		load("Match01");
		EnemyMech seeker = enemy("Seeker");
		tap(new Vector3(12, 0, 0));
		run("wait 9");
		Assert.Same(seeker.playerTargetPoint, seeker.enemyAI.target);
		Assert.InRange(Vector3.Distance(seeker.transform.position, player.transform.position), 2.5f, 3.5f);
	}

	[Fact]
	public void aWalkerStopsInsideItsMinimalDistanceFromThePlayer() {
		load("Match01");
		EnemyMech walker = enemy("Walker");
		// A distance of 20 keeps the walker idle and in place from the start.
		walker.minimalDistanceFromPlayer = 20;
		Vector3 start = walker.transform.position;
		run("wait 1");
		Assert.Equal(GameController.MechStatus.idle, walker.mechStatus);
		Assert.Equal(start, walker.transform.position);
	}

	[Fact]
	public void aWalkerWithASingleWaypointStaysOnItWithoutAnError() {
		load("Match01");
		Host.load("Match01"); // again, to change the path before the walker's Start
		Transform path = GameObject.Find("WaypointsWalker").transform;
		// Index 2 is detached before index 1 so the second child is still at 1 when it goes; only
		// the first waypoint stays.
		path.GetChild(2).parent = null;
		path.GetChild(1).parent = null;
		StringWriter errors = new StringWriter();
		TextWriter standardError = Console.Error;
		// Anything written to standard error during the next second fails the check.
		Console.SetError(errors);
		run("wait 1");
		Console.SetError(standardError);
		Assert.Equal("", errors.ToString());
	}
}
