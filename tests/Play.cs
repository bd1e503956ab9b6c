/*
 * Base of the scenario classes: helpers turn a world point, a button name or a wait into command
 * strings for Host.command, and the player and game properties find their objects by name again
 * after every load. The assembly attribute runs tests one at a time, as they share static engine
 * state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that example/ builds as a user would: the pointer in screen pixels, frames at 50 a second.
/// </summary>
public abstract class Play {
	protected PlayerController player => get<PlayerController>("Player");
	protected GameController game => get<GameController>("GameController");

	protected static void load(string scene) {
		// Platform and time scale are static, so they are reset before every scene; the 0.1 s wait
		// then runs five frames.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Time.timeScale = 1;
		Host.load(scene);
		run("wait 0.1");
	}

	protected static void run(params string[] commands) {
		// Any command that Host.command rejects fails the test.
		foreach (string command in commands) Assert.True(Host.command(command));
	}

	protected static T get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

	protected static void tap(Vector3 world) {
		// The int casts cut the pixel to whole numbers.
		Vector3 pixel = Camera.main.WorldToScreenPoint(world);
		run($"click {(int)pixel.x} {(int)pixel.y}");
	}

	protected static void press(string button) {
		// First throws when no active button has that name.
		Vector2 pixel = Scenes.buttonPixels.First(b => b.Key.gameObject.name == button && b.Key.gameObject.activeInHierarchy).Value;
		run($"click {(int)pixel.x} {(int)pixel.y}");
	}

	protected static EnemyMech enemy(string name) => get<EnemyMech>(name);

	protected static GameObject[] shots() => GameObject.FindGameObjectsWithTag("Shot");
}
