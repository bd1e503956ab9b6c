using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity's part: builds each scene in code from blank objects, laid out as the editor would have,
/// fields set as the inspector would. No art: renderers hold blank materials.
/// </summary>
public static class Scenes {
	public const int UI = 5, FLOOR = 8, ENEMY = 9, IGNORE_RAYCAST = 2;
	/** Screen pixel of each button of the loaded scene */
	public static Dictionary<Button, Vector2> buttonPixels = new Dictionary<Button, Vector2>();
	/** The ItemEnabler's object, which hides itself */
	public static GameObject item;

	public static Action get(string name) {
		switch (name) {
			case "MainMenu": return mainMenu;
			case "LoadScene": return loadScene;
			case "Match01": return match01;
			case "Thanks": return thanks;
		}
		return null;
	}

	//------------------------------------------ Tools

	static GameObject obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static Collider box(GameObject go, float cy, Vector3 size, bool trigger = false) {
		Collider collider = go.AddComponent<Collider>();
		collider.center = new Vector3(0, cy, 0);
		collider.size = size;
		collider.isTrigger = trigger;
		return collider;
	}

	static Camera guiCamera(string tag = "Untagged") {
		GameObject go = obj("GUI Camera", null, 0, 500, 0);
		go.tag = tag;
		return go.AddComponent<Camera>();
	}

	/// A box 10 units in front of the camera, under the given screen pixel.
	static Button button(string name, Camera camera, Transform parent, float px, float py, GameObject target, string function) {
		GameObject go = obj(name, parent);
		Ray ray = camera.ScreenPointToRay(new Vector3(px, py, 0));
		go.transform.position = ray.origin + ray.direction * 10;
		go.layer = UI;
		box(go, 0, new Vector3(1.6f, 0.8f, 0.2f));
		Button b = go.AddComponent<Button>();
		b.target = target;
		b.targetFunction = function;
		buttonPixels[b] = new Vector2(px, py);
		return b;
	}

	static ButtonsController buttons(GameObject go, Camera camera, int layer, bool withSender, params Button[] list) {
		ButtonsController controller = go.AddComponent<ButtonsController>();
		controller.currentCamera = camera;
		controller.buttonsLayer = 1 << layer;
		controller.withSender = withSender;
		controller.listOfButtons = list;
		return controller;
	}

	/// An inactive menu whose buttons call the GameController: name, x, y, method for each.
	static GameObject menu(string name, Camera camera, GameObject target, params object[] specs) {
		GameObject go = obj(name);
		Button[] list = new Button[specs.Length / 4];
		for (int i = 0; i < list.Length; i++) {
			list[i] = button((string)specs[4 * i], camera, go.transform, (int)specs[4 * i + 1], (int)specs[4 * i + 2], target, (string)specs[4 * i + 3]);
		}
		buttons(go, camera, UI, false, list);
		go.SetActive(false);
		return go;
	}

	class Mech {
		public GameObject root;
		public Transform head, target, finish;
		public Transform[] spawns;
		public Renderer[] renders;
		public Lifebar lifebar;
		public Lighting lighting;
		public AudioSource shock;
		public Animation animation;
	}

	/// What the player and the enemies share: body, head with two spawn points, target point,
	/// lifebar, lightning, shock sound, animation and finish camera pivot.
	static Mech mech(string name, string tag, int layer, float x, float z, float yaw) {
		Mech m = new Mech();
		m.root = obj(name, null, x, 0, z);
		m.root.tag = tag;
		m.root.layer = layer;
		m.root.transform.rotation = Quaternion.Euler(0, yaw, 0);
		m.animation = m.root.AddComponent<Animation>();
		GameObject head = obj("Head", m.root.transform, 0, 2, 0);
		m.head = head.transform;
		m.renders = new[] { obj("Body", m.root.transform, 0, 1, 0).AddComponent<Renderer>(), head.AddComponent<Renderer>() };
		m.spawns = new[] { obj("SpawnPoint0", m.head, -0.5f, 0, 1.2f).transform, obj("SpawnPoint1", m.head, 0.5f, 0, 1.2f).transform };
		m.target = obj("TargetPoint", m.root.transform, 0, 1, 0).transform;
		GameObject lifebar = obj("Lifebar", m.root.transform, 0, 3, 0);
		m.lifebar = lifebar.AddComponent<Lifebar>();
		m.lifebar.lifebarBlue = obj("LifebarBlue", lifebar.transform).transform;
		m.lifebar.lifebarBlue.localScale = new Vector3(0.2f, 2, 0.2f);
		GameObject lighting = obj("Lighting", m.root.transform, 0, 1, 0);
		lighting.AddComponent<Renderer>();
		m.lighting = lighting.AddComponent<Lighting>();
		m.lighting.mfMinInterval = 0.05f;
		m.lighting.mfMaxInterval = 0.15f;
		m.shock = obj("ShockSound", m.root.transform).AddComponent<AudioSource>();
		m.finish = obj("FinishPivot", m.root.transform, 0, 2, 3).transform;
		m.finish.rotation = Quaternion.Euler(0, yaw + 180, 0);
		return m;
	}

	static GameObject shot<T>(string name, GameObject explosion) where T : MonoBehaviour, new() {
		GameObject go = obj(name);
		go.tag = "Shot";
		go.layer = IGNORE_RAYCAST;
		box(go, 0, new Vector3(0.3f, 0.3f, 0.6f), true).enabled = false;
		go.AddComponent<Renderer>();
		go.AddComponent<ConstantForce>();
		dynamic script = go.AddComponent<T>();
		script.speed = 10f;
		script.prefabDetonatorFX = explosion;
		return Engine.Prefab(go);
	}

	//------------------------------------------ Scenes

	static void mainMenu() {
		Camera camera = guiCamera("MainCamera");
		GameObject menu = obj("MainMenu");
		menu.AddComponent<MainMenuController>();
		buttons(menu, camera, UI, false, button("Start", camera, null, 480, 320, menu, "onStartClick"));
	}

	static void loadScene() {
		guiCamera("MainCamera");
		obj("Loading").AddComponent<LoadNextSceneController>();
	}

	static void thanks() {
		Camera camera = guiCamera("MainCamera");
		GameObject thanks = obj("Thanks");
		thanks.AddComponent<ThanksController>();
		buttons(thanks, camera, UI, false, button("MainMenu", camera, null, 480, 240, thanks, "onButtonMainMenuClicked"));
	}

	static void match01() {
		Camera gui = guiCamera();
		GameObject floor = obj("Floor");
		floor.tag = "Floor";
		floor.layer = FLOOR;
		floor.AddComponent<Renderer>();
		box(floor, -0.05f, new Vector3(60, 0.1f, 60));
		GameObject wall = obj("Wall", null, 8, 0, -4);
		wall.AddComponent<Renderer>();
		box(wall, 1.5f, new Vector3(1, 3, 3));

		GameObject explosion = Engine.Prefab(obj("Explosion"));
		GameObject missile = shot<Missile>("Missile", explosion);
		GameObject seeker = shot<Missile>("SeekerMissile", explosion);
		GameObject shocker = shot<Shocker>("Shocker", explosion);
		shocker.GetComponent<Shocker>().turnSpeed = 360;

		GameObject targetPoint = obj("PlayerTargetPoint");
		targetPoint.AddComponent<Renderer>();
		targetPoint.AddComponent<HideOnPlay>();

		Mech p = mech("Player", "Player", 0, 0, 0, 90);
		PlayerController player = p.root.AddComponent<PlayerController>();
		player.playerAI = p.root.AddComponent<PlayerAI>();
		player.characterController = p.root.AddComponent<CharacterController>();
		player.characterController.center = new Vector3(0, 1, 0);
		player.characterController.size = new Vector3(2, 2, 2);
		player.characterAnimation = p.animation;
		player.floor = floor.transform;
		player.guideLayer = 1 << FLOOR | 1 << ENEMY | 1;
		player.headPivot = p.head;
		player.listOfSpanwPoints = p.spawns;
		player.listOfRedender = p.renders;
		player.shockMaterial = new Material();
		player.lighting = p.lighting;
		player.prefabShotMissile = missile;
		player.prefabShotSeeker = seeker;
		player.prefabShotShocker = shocker;
		player.soundShock = p.shock;
		player.finishCameraPivot = p.finish;
		player.lifebar = p.lifebar;
		player.speed = 4;

		GameObject attack = obj("AttackController");
		attack.AddComponent<AttackController>();
		GameObject walkerWaypoints = waypoints("WaypointsWalker", 14, 4, 18, 4, 18, 8);
		GameObject seekerWaypoints = waypoints("WaypointsSeeker", 20, 0, 20, -5);
		EnemyMech watcher = enemy("Watcher", EnemyMech.EnemyType.watcher, 12, -6, null, p.target, missile, attack);
		EnemyMech walker = enemy("Walker", EnemyMech.EnemyType.walker, 14, 4, walkerWaypoints, p.target, missile, attack);
		EnemyMech seekerMech = enemy("Seeker", EnemyMech.EnemyType.seeker, 20, 0, seekerWaypoints, p.target, missile, attack);
		obj("Shadow", seekerMech.transform).AddComponent<Teste>();

		GameObject camera = obj("Main Camera", null, -9, 9, 0);
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler(40, 90, 0);
		Camera main = camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow2D>().target = p.root.transform;
		camera.AddComponent<SmoothFollow3D>().enabled = false;
		buttons(obj("EnemyButtons"), main, ENEMY, true, watcher.GetComponent<Button>(), walker.GetComponent<Button>(), seekerMech.GetComponent<Button>());

		GameObject game = obj("GameController");
		GameController controller = game.AddComponent<GameController>();
		controller.nextMatch = "Thanks";
		controller.menuPause = menu("MenuPause", gui, game, "Resume", 480, 400, "onButtonResumeCliked", "MainMenu", 480, 320, "onButtonMainMenuCliked", "Restart", 480, 240, "onButtonRestartCliked");
		controller.menuVictory = menu("MenuVictory", gui, game, "NextMatch", 480, 360, "onButtonNextMatchCliked", "MainMenu", 480, 260, "onButtonMainMenuCliked");
		controller.menuFailed = menu("MenuFailed", gui, game, "TryAgain", 480, 360, "onButtonTryAgainCliked", "MainMenu", 480, 260, "onButtonMainMenuCliked");
		GameObject hud = obj("HUD");
		buttons(hud, gui, UI, false,
			button("Missile", gui, hud.transform, 900, 600, game, "onButtonMissileCliked"),
			button("DoubleMissile", gui, hud.transform, 900, 520, game, "onButtonDoubleCliked"),
			button("Seeker", gui, hud.transform, 900, 440, game, "onButtonSeekerCliked"),
			button("Shocker", gui, hud.transform, 900, 360, game, "onButtonShockerCliked"),
			button("Pause", gui, hud.transform, 60, 600, game, "onButtonPauseCliked"));
		obj("HUDFrame", hud.transform).AddComponent<TakeScreenSize>();

		GameObject joystick = obj("Joystick");
		JoystickController pad = joystick.AddComponent<JoystickController>();
		pad.playerController = player;
		pad.joypadArea = obj("JoypadArea", joystick.transform).AddComponent<GUITexture>();
		pad.joypadArea.pixelInset = new Rect(10, 10, 60, 60);
		pad.joypadDirectional = obj("JoypadKnob", joystick.transform).AddComponent<GUITexture>();
		JoystickTouchController touch = joystick.AddComponent<JoystickTouchController>();
		touch.activeCamera = gui;
		touch.joystickController = pad;

		item = obj("BonusItem", null, 4, 0.5f, 4);
		item.AddComponent<Renderer>();
		item.AddComponent<ItemEnabler>().tag = "BONUS_ITEM";
		GameObject steps = obj("Steps", null, 4, 0, 0);
		steps.layer = IGNORE_RAYCAST;
		steps.AddComponent<AudioSource>();
		steps.AddComponent<Steps>();
		box(steps, 0.35f, new Vector3(2, 0.5f, 2), true);
	}

	/// A hidden patrol path: one child with a renderer at each x, z pair.
	static GameObject waypoints(string name, params float[] xz) {
		GameObject go = obj(name);
		for (int i = 0; i < xz.Length; i += 2) {
			obj("Waypoint" + i / 2, go.transform, xz[i], 0, xz[i + 1]).AddComponent<Renderer>();
		}
		return go;
	}

	static EnemyMech enemy(string name, EnemyMech.EnemyType type, float x, float z, GameObject path, Transform playerPoint, GameObject shot, GameObject attack) {
		Mech m = mech(name, "Enemy", ENEMY, x, z, -90);
		box(m.root, 1, new Vector3(2, 2, 2));
		EnemyMech e = m.root.AddComponent<EnemyMech>();
		e.enemyAI = m.root.AddComponent<EnemyAI>();
		e.enemyAI.speed = 2;
		e.enemyType = type;
		e.Waypoints = path;
		e.playerTargetPoint = playerPoint;
		e.targetPoint = m.target;
		e.listOfRedender = m.renders;
		e.shockMaterial = new Material();
		e.lighting = m.lighting;
		e.soundShock = m.shock;
		e.headPivot = m.head;
		e.viewPivot = obj("ViewPivot", m.root.transform, 0, 1.5f, 0).transform;
		e.limitView = obj("LimitView", m.head, 0, 0, 10).transform;
		e.visibleLayers = 1;
		e.prefabShot = shot;
		e.listOfSpanwPoints = m.spawns;
		e.currentAnimation = m.animation;
		e.finishCameraPivot = m.finish;
		e.lifebar = m.lifebar;
		e.minimalDistanceFromPlayer = 3;
		Button button = m.root.AddComponent<Button>();
		button.target = attack;
		button.targetFunction = "onTouchEnemy";
		return e;
	}
}
