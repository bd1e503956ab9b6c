using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. Opens MainMenu, or the scene named as the argument, reads one
/// command a line from standard input, runs frames at 50 a second and prints what a screen would show.
/// </summary>
public static class Host {
	public const float FRAME = 0.02f;
	private static TouchPhase? phase;

	public static void Main(string[] args) {
		load(args.Length > 0 ? args[0] : "MainMenu");
		print();
		for (string line; (line = Console.ReadLine()) != null;) {
			if (command(line)) print();
		}
	}

	public static void load(string name) {
		Engine.scenes = scene => {
			Scenes.buttonPixels.Clear();
			Action build = Scenes.get(scene);
			if (build == null) Console.WriteLine("no scene named " + scene);
			return build;
		};
		Input.mouseHeld = false;
		phase = null;
		Engine.Load(name);
	}

	/// click X Y, down X Y, move X Y, up, wait SECONDS, platform NAME; false for an unknown line.
	public static bool command(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		string verb = w.Length == 0 ? "" : w[0];
		if ((verb == "click" || verb == "down" || verb == "move") && n.Length == 2 && !n.Contains(float.NaN)) {
			Input.mousePosition = new Vector3(n[0], n[1], 0);
			if (verb != "move") press(true);
			else phase = TouchPhase.Moved;
			frames(1);
			if (verb == "click") press(false);
		} else if (verb == "up" && w.Length == 1) {
			press(false);
		} else if (verb == "wait" && n.Length == 1 && n[0] >= 0) {
			frames((int)Math.Round(n[0] / FRAME));
		} else if (verb == "platform" && w.Length == 2 && Enum.TryParse(w[1], out RuntimePlatform platform)) {
			Application.platform = platform;
		} else {
			Console.WriteLine("unknown: " + line);
			return false;
		}
		return true;
	}

	private static void press(bool down) {
		Input.mouseHeld = down;
		phase = down ? TouchPhase.Began : TouchPhase.Ended;
		if (!down) frames(1);
	}

	/// Runs frames; on Android and IPhonePlayer the pointer is finger 0 as well as the mouse.
	public static void frames(int count) {
		for (int i = 0; i < count; i++) {
			bool touch = phase != null && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
			Input.touches = touch ? new[] { new Touch { fingerId = 0, position = Input.mousePosition, phase = phase.Value } } : new Touch[0];
			Engine.Frame(FRAME);
			phase = phase == null || phase == TouchPhase.Ended ? null : TouchPhase.Stationary;
		}
	}

	private static void print() {
		Camera camera = Camera.main;
		Func<Vector3, string> pixel = p => { Vector3 s = camera.WorldToScreenPoint(p); return $"({s.x:F0}, {s.y:F0})"; };
		Console.WriteLine($"scene {Application.loadedLevelName}, time scale {Time.timeScale:F2}");
		Console.WriteLine("buttons: " + string.Join(", ", Scenes.buttonPixels.Where(b => b.Key.gameObject.activeInHierarchy).Select(b => $"{b.Key.gameObject.name} {b.Value}")));
		GameObject game = GameObject.Find("GameController");
		if (game == null) return;
		PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
		Console.WriteLine($"player at {player.transform.position} screen {pixel(player.transform.position)}: {player.mechStatus}, life {player.life}, animation {player.characterAnimation.playing}, gun {player.currentGunType}, target {player.target?.parent.gameObject.name ?? "none"}");
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy")) {
			EnemyMech enemy = go.GetComponent<EnemyMech>();
			Console.WriteLine($"{enemy.enemyType} {go.name} at {go.transform.position} screen {pixel(enemy.targetPoint.position)}: {enemy.mechStatus}, life {enemy.life}, animation {enemy.currentAnimation.playing}");
		}
		Console.WriteLine("shots: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Shot").Select(s => $"{s.name} at {s.transform.position}")));
		GameController controller = game.GetComponent<GameController>();
		Console.WriteLine($"menus: pause {controller.menuPause.activeSelf}, victory {controller.menuVictory.activeSelf}, failed {controller.menuFailed.activeSelf}");
		Console.WriteLine($"joystick knob {GameObject.Find("JoypadKnob").transform.localPosition}");
		SmoothFollow2D follow = camera.GetComponent<SmoothFollow2D>();
		Transform followed = follow.enabled ? follow.target : camera.GetComponent<SmoothFollow3D>().target;
		Console.WriteLine($"camera follows {(followed.parent ?? followed).gameObject.name}, field of view {camera.fieldOfView}");
		Console.WriteLine($"bonus item shown {Scenes.item.activeSelf}, target marker shown {GameObject.Find("PlayerTargetPoint").renderer.enabled}, HUD frame {GameObject.Find("HUDFrame").transform.localScale}, Teste layer {GameObject.Find("Shadow").layer}, steps sound {GameObject.Find("Steps").GetComponent<AudioSource>().isPlaying}");
	}
}
