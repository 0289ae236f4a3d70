// The engine host's part: builds level 0 ("menu") and level 1 (the race) in code, as the game's scenes
// would, with the scripts of src/ attached and their fields wired. The UI lies before nguiCam, one
// world unit a screen pixel, so a touch at a button's screen point hits its box.
using UnityEngine;

/// <summary>
/// Builds each level in code as its scene would be, adding the game's scripts and setting their
/// fields; Engine calls Build through Engine.build whenever a level loads. Every object goes
/// through Make, which parents it before placing it, so a child's coordinates are relative to its
/// parent. The UI hangs under a camera at y 10000, far above the road, and its buttons are boxes
/// that touches reach by ray. The race adds traffic prefabs kept out of the scene, a police car and
/// a wheel-collider car beside the road.
/// </summary>
public static class Levels {
	public static readonly string[] names = { "menu", "race" };

	/// <summary>
	/// Any level but 0 builds the race, so an index of 2 also gives the race.
	/// </summary>
	public static void Build(int level) {
		if (level == 0) Menu();
		else Race();
	}

	static void Menu() {
		var ui = UiCamera();
		var menu = new GameObject("menu").AddComponent<menuController>();
		menu.nguiCam = ui;
		// These start inactive, and Physics casts rays only against the boxes of active objects,
		// so a touch on a hidden button finds nothing.
		menu.loading = Off(Make("loading", 640, 360, 20, ui.transform));
		// Worked example: with the UI camera at y 10000, start's box is centred at world (640,
		// 10400, 10) and spans x 540 to 740 and y 10350 to 10450. A touch at 640,400 casts from
		// (640, 10400, 0) along +z and enters the box at distance 9.5.
		menu.startOBJ = Off(Button("start", 640, 400, ui.transform));
		menu.quitOBJ = Off(Button("quit", 640, 250, ui.transform));
	}

	static void Race() {
		var ui = UiCamera();
		var player = Make("player", 1.886156f, 0.150499f, 0);
		player.layer = 8;
		player.AddComponent<Rigidbody>();
		Box(player, new Vector3(2, 1.5f, 4.5f));
		var car = player.AddComponent<CarController>();
		car.maxspeed = 220;
		car.nguiCam = ui;
		car.aSource = player.AddComponent<AudioSource>();
		var body = Make("body", 0, 0, 0, player.transform);
		car.target = body.transform;
		car.anim = body.AddComponent<Animator>();
		car.chasis = Make("chassis", 0, 0.5f, 0, body.transform);
		car.chasis.AddComponent<Renderer>();
		car.ELSOJOBB_turn = Make("frontRightTurn", 0.8f, 0, 1.4f, body.transform);
		car.ELSOBAL_turn = Make("frontLeftTurn", -0.8f, 0, 1.4f, body.transform);
		car.ELSOJOBB = Make("frontRightWheel", 0, 0, 0, car.ELSOJOBB_turn.transform);
		car.ELSOBAL = Make("frontLeftWheel", 0, 0, 0, car.ELSOBAL_turn.transform);
		car.HATSOJOBB = Make("rearRightWheel", 0.8f, 0, -1.4f, body.transform);
		car.HATSOBAL = Make("rearLeftWheel", -0.8f, 0, -1.4f, body.transform);
		car.SkidmarkLeft = Off(Make("skidmarkLeft", -0.8f, -0.15f, -2, player.transform));
		car.SkidmarkRight = Off(Make("skidmarkRight", 0.8f, -0.15f, -2, player.transform));
		car.crashedObj = Off(Make("crashedObj", 0, 1, 0, player.transform));
		car.accidentObject = Make("accident", 0, 0, 0);

		// The road's triggers and the "Bullet" lie under the road, out of the traffic's rays.
		var bullet = Make("Bullet", 0, -3.15f, -20, player.transform);
		// The bullet is the player's child, so its box shares the player's Rigidbody and Physics
		// skips that pair. Each road end has no body, so the bullet still meets it.
		bullet.tag = "Bullet";
		Box(bullet, new Vector3(2, 1, 1)).isTrigger = true;
		for (int i = 0; i < 2; i++) {
			// Roads sit 160 apart, road0 at z 80 and road1 at z 240. Each end trigger is 80
			// further on, at z 160 and 320, and the bullet, 20 behind the player, first reaches
			// road0's end when the player is near z 179.
			var road = Make("road" + i, 0, 0, 80 + 160 * i);
			var end = Make("roadEnd" + i, 0, -3, 80, road.transform);
			Box(end, new Vector3(40, 1, 1)).isTrigger = true;
			end.AddComponent<roadScript>().roadObj = road;
		}
		var spawner = Make("spawner", 0, 0, 150, player.transform).AddComponent<spawnerScript>();
		spawner.carsList = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			// Traffic cars are prefabs that run only as copies; their boxes grow 0.2 per index,
			// from 4 long for car0 to 5.8 for car9.
			var traffic = spawner.carsList[i] = Prefab("car" + i);
			traffic.tag = "otherCar";
			traffic.layer = 9;
			traffic.AddComponent<Rigidbody>();
			Box(traffic, new Vector3(2, 1.5f, 4 + 0.2f * i));
			traffic.AddComponent<Renderer>();
			traffic.AddComponent<carscript>();
		}

		// Only this camera is tagged MainCamera, so Camera.main returns it and never nguiCam.
		// Physics judges each renderer's visibility by its z distance from this camera.
		var camera = Make("Main Camera", 0, 3, -8);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var follow = camera.AddComponent<CameraFollow>();
		follow.target = player.transform;
		follow.distance = 8;

		car.loading = Off(Make("loading", 640, 360, 20, ui.transform));
		car.sprite1 = Make("sprite1", 100, 650, 20, ui.transform);
		car.sprite2 = Make("sprite2", 1180, 650, 20, ui.transform);
		car.speedCounter = Label("speed", ui.transform);
		car.ptsCounter = Label("points", ui.transform);
		// The brake button stays active all race. The restart and quit buttons under crashScreen
		// stay out of reach of touches while it is hidden.
		Button("brake", 1180, 100, ui.transform);
		var crashScreen = Off(Make("crashedSprite", 0, 0, 0, ui.transform));
		car.crashedSprite = crashScreen;
		car.newscore = Label("score", crashScreen.transform);
		car.highscore = Label("highScore", crashScreen.transform);
		Button("restart", 440, 360, crashScreen.transform);
		Button("quit", 840, 360, crashScreen.transform);
		var hud = Make("hud", 0, 0, 30, ui.transform).AddComponent<resizeRelative>();
		hud.widthModifier = 4;
		hud.heightModifier = 8;
		hud.xPosition = 4;
		hud.yPosition = 2;

		// A police car beside the road: keeps going, holds its lane, flashes its lights, measures its mesh.
		var police = Make("police", 8, 0.15f, 20);
		police.AddComponent<Rigidbody>();
		police.AddComponent<newcontrol>();
		police.AddComponent<Rigidmover>();
		police.AddComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, new Vector3(2, 1.5f, 4.5f));
		police.AddComponent<meshLenght>();
		var lights = police.AddComponent<AnimatedLights>();
		lights.redLight = Make("redLight", -0.4f, 1, 0, police.transform);
		lights.blueLight = Off(Make("blueLight", 0.4f, 1, 0, police.transform));

		// A wheel-collider car on its own ground beside the road; the host drives its wheels' rpm and slip.
		Box(Make("ground", 20, -0.5f, 0), new Vector3(10, 1, 10));
		// The ground's box has its top at y 0 and spans x 15 to 25, so the car starts 0.5 above
		// it. Rays can hit it, but with no Rigidbody on either side it sends no collision
		// messages.
		var wheelCar = Make("wheelCar", 20, 0.5f, 0);
		wheelCar.AddComponent<Rigidbody>();
		var control = wheelCar.AddComponent<CarControl>();
		control.GearRatio = new[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
		control.lowSpeedSteerAngle = 30;
		control.highSpeedSteerAngle = 10;
		control.engineAudio = wheelCar.AddComponent<AudioSource>();
		control.wheelSlipAudio = wheelCar.AddComponent<AudioSource>();
		control.mphDisplay = Make("mph", 0, 0, 0).AddComponent<GUIText>();
		var slip = Prefab("slip");
		slip.AddComponent<DestroyObject>();
		var wheels = new WheelCollider[4];
		string[] wheelNames = { "FrontLeft", "FrontRight", "RearLeft", "RearRight" };
		for (int i = 0; i < 4; i++) {
			// The index picks the corner: even indices go left (x -0.8) and the first two go front
			// (z 1.4). So index 3, RearRight, lands at (0.8, 0, -1.4).
			var collider = Make(wheelNames[i] + "Collider", i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.4f : -1.4f, wheelCar.transform);
			wheels[i] = collider.AddComponent<WheelCollider>();
			wheels[i].radius = 0.4f;
			wheels[i].suspensionDistance = 0.2f;
			var wheel = Make(wheelNames[i], 0, 0, 0, wheelCar.transform).AddComponent<WheelAlignment>();
			wheel.CorrespondingCollider = wheels[i];
			wheel.SlipPrefab = slip;
		}
		// CarControl gets three colliders, both fronts and RearLeft as rearWheelCollider;
		// RearRight's collider serves only its own WheelAlignment.
		control.FrontLeftWheel = wheels[0];
		control.FrontRightWheel = wheels[1];
		control.rearWheelCollider = wheels[2];
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are local to it, or world coordinates
	/// when there is no parent. The GameObject constructor has already added the object to
	/// Engine.scene.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, Transform parent = null) {
		var made = new GameObject(name);
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	// A prefab is an asset, not part of the scene: only its copies run.
	static GameObject Prefab(string name) {
		var made = new GameObject(name);
		// Out of Engine.scene it gets no Start or Update and no physics. Instantiate builds its
		// copies through the GameObject constructor, so they join the scene.
		Engine.scene.Remove(made);
		return made;
	}

	static GameObject Off(GameObject made) {
		made.SetActive(false);
		return made;
	}

	static Collider Box(GameObject made, Vector3 size) {
		var box = made.AddComponent<Collider>();
		box.size = size;
		return box;
	}

	static Camera UiCamera() => Make("nguiCam", 0, 10000, 0).AddComponent<Camera>();

	static GameObject Button(string name, float x, float y, Transform parent) {
		// A button is a 200 by 100 box at depth 10, centred on its screen point. A touch hits it
		// within 100 to either side and 50 above or below.
		var button = Make(name, x, y, 10, parent);
		Box(button, new Vector3(200, 100, 1));
		return button;
	}

	static UILabel Label(string name, Transform parent) => Make(name, 0, 0, 20, parent).AddComponent<UILabel>();
}
