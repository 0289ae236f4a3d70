// One test for each thing the scripts do, on the levels that the example builds, then the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Engine's fields are static, so every test resets the levels, the builder, quit and tilt
	/// before loading. PlayerPrefs, Screen and Physics' ignored layer pairs keep whatever an
	/// earlier test left.
	/// </summary>
	static void Load(int level) {
		Engine.levels = Levels.names;
		Engine.build = Levels.Build;
		Engine.quit = false;
		Input.acceleration = Vector3.zero;
		Engine.Load(level);
	}

	/// <summary>
	/// Replaces the held keys for all of these frames, so a call with no keys releases every key.
	/// Touches already set stay held.
	/// </summary>
	static void Run(int frames, params string[] keys) {
		Input.keys.Clear();
		Input.keys.UnionWith(keys);
		for (int i = 0; i < frames; i++) Engine.Frame();
	}

	/// <summary>
	/// Holds one touch for the given frames, then lifts it so that later Runs see no touch.
	/// </summary>
	static void Touch(float x, float y, int frames = 1) {
		Input.touches = new[] { new Touch { position = new Vector2(x, y) } };
		Run(frames);
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// Picks the newest object with that name and throws if there is none.
	/// </summary>
	static GameObject Find(string name) => Engine.scene.Last(g => g.name == name);
	static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
	static CarController Player => Get<CarController>("player");
	/// <summary>
	/// Maps the chassis pitch from 0..360 to -180..180, so 359 reads as -1.
	/// </summary>
	static float Tilt(CarController car) => (car.chasis.transform.localEulerAngles.x + 180) % 360 - 180;

	// A traffic car from the spawner's own prefabs, put where the test needs it.
	static carscript Traffic(float x, float z, float scaleY = 1) {
		// A negative scaleY marks an oncoming car, which the traffic test shows by its negative
		// velocity.
		var car = (GameObject)Object.Instantiate(Get<spawnerScript>("spawner").carsList[0], new Vector3(x, 0.15f, z), Quaternion.identity);
		car.transform.localScale = new Vector3(1, scaleY, 1);
		return car.GetComponent<carscript>();
	}

	static void Crash() {
		// Worked: the traffic box (4 long) is centred 4 ahead of the player's (4.5 long), and 2 +
		// 2.25 > 4, so the two already overlap and the next physics step sends OnCollisionEnter.
		Traffic(Player.transform.position.x, Player.transform.position.z + 4);
		Run(2);
	}

	[Fact]
	public void MenuButtonsAnswerOnlyAfterSevenTenthsThenStartLoadsTheRaceAndQuitQuits() {
		Load(0);
		// Thirty frames are 0.6 s, so this touch at 0.62 s is ignored and the level stays 0. Ten
		// frames later, at 0.82 s, start loads the race.
		Run(30);
		Touch(640, 400);
		Assert.Equal(0, Application.loadedLevel);
		Run(10);
		var loading = Find("loading");
		Assert.True(Find("quit").active);
		Touch(640, 400);
		// loading was found before the load. Engine.Load took it out of the scene, but its active
		// flag still shows what the menu set.
		Assert.True(loading.active);
		Assert.Equal(1, Application.loadedLevel);
		Load(0);
		Run(40);
		Touch(640, 250);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void PlayerCarSpeedsUpShiftsGearsAndSteersByKeysAndTilt() {
		Load(1);
		var car = Player;
		// Two hundred frames are 4 s; the labels checked after one more frame show the speed and
		// points read before it.
		Run(200);
		float speed = car.speed, points = car.points;
		Run(1);
		Assert.InRange(speed, 80, 100);
		Assert.True(points > 100);
		Assert.Equal(3, car.gear);
		Assert.Equal(Mathf.RoundToInt(speed) + " km/h", car.speedCounter.text);
		Assert.Equal(Mathf.RoundToInt(points) + " pts", car.ptsCounter.text);
		Assert.Equal(car.speed / 5, car.rigidbody.velocity.z, 0.1);
		foreach (var wheel in new[] { "frontRightWheel", "frontLeftWheel", "rearRightWheel", "rearLeftWheel" })
			Assert.NotEqual(Quaternion.identity, Find(wheel).transform.localRotation);
		Run(30, "d");
		Assert.Equal(0.2f, car.direction);
		Assert.Equal(0.2f, car.anim.GetFloat("direction"));
		Assert.Equal(0.3f, car.anim.GetLayerWeight(1), 0.001);
		Assert.True(car.rigidbody.velocity.x > 3);
		Assert.InRange(car.chasis.transform.localEulerAngles.z, 3, 4);
		Assert.True(Tilt(car) > 0);
		Assert.True(car.SkidmarkLeft.active && car.SkidmarkRight.active);
		Assert.InRange(car.target.eulerAngles.y, 2, 3);
		Assert.Equal(15, Find("frontRightTurn").transform.eulerAngles.y, 0.01);
		Assert.Equal(15, Find("frontLeftTurn").transform.eulerAngles.y, 0.01);
		Run(30, "a");
		Assert.Equal(-0.2f, car.direction);
		Input.acceleration = new Vector3(0.1f, 0, 0);
		Run(1);
		Assert.Equal(0.1f, car.direction);
	}

	[Fact]
	public void GearRisesWhenPitchPassesChangePitchAndFallsOnlyWhileBrakingTiltingTheChassis() {
		Load(1);
		var car = Player;
		Run(1);
		// Forcing the pitch past changePitch raises the gear. A low pitch alone keeps the gear,
		// and only with the brake touch at 1180,100 does it fall, with changePitch going from 1.02
		// to 1.1.
		car.aSource.pitch = 1.2f;
		Run(8);
		Assert.Equal(3, car.gear);
		Assert.Equal(1.02f, car.changePitch, 0.001);
		Assert.True(Tilt(car) > 0.6f);
		Run(10);
		Assert.True(Tilt(car) < 0.4f);
		car.aSource.pitch = 0.5f;
		Run(1);
		Assert.Equal(3, car.gear);
		car.aSource.pitch = 0.5f;
		Touch(1180, 100, 8);
		Assert.Equal(2, car.gear);
		Assert.Equal(1.1f, car.changePitch, 0.001);
		Assert.InRange(car.aSource.pitch, 1.18f, 1.2f);
		Assert.Equal(Color.red, car.chasis.renderer.material.GetColor("_IllColor2"));
		Assert.True(Tilt(car) > 0.8f);
		Touch(1180, 100, 12);
		Assert.True(Tilt(car) < 0.6f);
	}

	[Fact]
	public void BrakeSlowsHardAboveEightyWithSkidmarksAndIsOffWithoutTouch() {
		Load(1);
		var car = Player;
		Run(20);
		float slow = car.speed;
		// After 20 frames the car is under 80, so braking leaves it speeding up with no skidmarks.
		// After 300 more frames it is above 80 and loses over 5 in ten braking frames.
		Touch(1180, 100, 10);
		Assert.True(car.speed > slow);
		Assert.False(car.SkidmarkLeft.active);
		Run(300);
		float fast = car.speed;
		Touch(1180, 100, 10);
		Assert.True(car.speed < fast - 5);
		Assert.True(car.SkidmarkLeft.active && car.SkidmarkRight.active);
		Assert.True(Tilt(car) > 0.8f);
		fast = car.speed;
		Run(2);
		Assert.False(car.SkidmarkLeft.active || car.SkidmarkRight.active);
		Assert.True(car.speed > fast);
	}

	[Fact]
	public void CrashShowsScoreKeepsBeatenHighScoreAndStopsLayerCollisions() {
		// Set first because PlayerPrefs outlives each test; at 0, any points beat it.
		PlayerPrefs.SetInt("High Score", 0);
		Load(1);
		var car = Player;
		Run(50);
		Crash();
		float points = car.points;
		Assert.True(car.crashed);
		Assert.Equal(Mathf.RoundToInt(points) + "", Get<UILabel>("score").text);
		// The label rounds the points and the stored score truncates them, so 12.6 points show 13
		// and store 12.
		Assert.Equal((int)points, PlayerPrefs.GetInt("High Score"));
		Assert.True(Find("crashedSprite").active && car.crashedObj.active);
		Assert.False(car.sprite1.active || car.sprite2.active);
		Assert.Equal(1 - 0.015f, car.aSource.volume, 0.001);
		Assert.True(car.accidentObject.transform.position.z < 0);
		Run(10);
		Assert.Equal(points, car.points);
		// Clearing crashed and ramming again leaves it false, since after a crash the player and
		// traffic layers no longer send collision messages.
		car.crashed = false;
		Crash();
		Assert.False(car.crashed);
	}

	[Fact]
	public void HighScoreIsKeptOnlyWhenBeaten() {
		PlayerPrefs.SetInt("High Score", 100000);
		Load(1);
		Run(50);
		Crash();
		Assert.Equal(100000, PlayerPrefs.GetInt("High Score"));
		Assert.Equal("100000", Get<UILabel>("highScore").text);
	}

	[Fact]
	public void RestartLoadsTheRaceWithLayersCollidingAndQuitLoadsTheMenu() {
		Load(1);
		Run(10);
		Crash();
		var loading = Find("loading");
		Touch(440, 360);
		Assert.True(loading.active);
		Assert.Equal(1, Application.loadedLevel);
		Run(10);
		Assert.False(Player.crashed);
		// Physics keeps ignored pairs across loads, so this crash after a restart shows the new
		// race collides again.
		Crash();
		Assert.True(Player.crashed);
		loading = Find("loading");
		Touch(840, 360);
		Assert.True(loading.active);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void TrafficCarDrivesByItsScaleTakesTheSpeedOfACarAheadWithinSeventyAndLeavesWithTheView() {
		Load(1);
		// Lanes sit at x 40, 45 and 50. near is 60 behind ahead, within 70, so it takes ahead's
		// speed of 100; far is 80 behind farAhead and keeps its own speed.
		carscript ahead = Traffic(40, 100), near = Traffic(40, 40), farAhead = Traffic(45, 100), far = Traffic(45, 20);
		var oncoming = Traffic(50, 50, -1);
		Run(1);
		float farSpeed = far.speed;
		Assert.InRange(farSpeed, 40, 69);
		ahead.speed = farAhead.speed = 100;
		Run(1);
		Assert.Equal(100, near.speed);
		Assert.Equal(farSpeed, far.speed);
		Assert.Equal(near.speed / 5, near.rigidbody.velocity.z);
		Assert.Equal(-oncoming.speed / 5, oncoming.rigidbody.velocity.z);
		// With the main camera at z 60, far (near z 20) falls behind the near plane and is
		// destroyed on leaving the view; ahead (near z 100) stays in view.
		Find("Main Camera").transform.position = new Vector3(0, 3, 60);
		Run(1);
		Assert.False(far.gameObject);
		Assert.True(ahead.gameObject);
	}

	[Fact]
	public void SpawnerSpawnsAPrefabInAnotherLaneAtItsOwnZFlippingLanesZeroAndOne() {
		Load(1);
		var spawner = Get<spawnerScript>("spawner");
		GameObject last = null;
		var prefabs = new System.Collections.Generic.HashSet<int>();
		int spawned = 0, lane = spawner.lastPos;
		float lastTime = Time.time, rate = 0;
		// Over 500 frames (10 s), each new car must change lane from the last one and sit at the
		// spawner's z and its lane's x. It is flipped in y in lanes 0 and 1, and comes no sooner
		// than the previous spawnRate and no later than 3.2 s.
		for (int frame = 0; frame < 500; frame++) {
			Run(1);
			if (spawner.newCar == last) continue;
			last = spawner.newCar;
			spawned++;
			Assert.NotEqual(lane, lane = spawner.posRandomizer);
			Assert.Equal(spawner.transform.position.z, last.transform.position.z);
			Assert.Equal((float)spawner.xPositions[lane], last.transform.position.x);
			Assert.Equal(lane < 2, last.transform.localScale.y < 0);
			Assert.StartsWith("car" + spawner.carRandomizer, last.name);
			prefabs.Add(spawner.carRandomizer);
			if (spawned > 1) Assert.InRange(Time.time - lastTime, rate, 3.2f);
			lastTime = Time.time;
			rate = spawner.spawnRate;
		}
		Assert.InRange(spawned, 4, 40);
		Assert.True(prefabs.Count > 1);
	}

	[Fact]
	public void RoadMovesAheadWhenTheBulletEntersItsTrigger() {
		Load(1);
		// Player z 178 puts the bullet at 158, next to road0's end trigger at z 160. road0 then
		// moves 320, two road lengths, from 80 to 400.
		Player.transform.position = new Vector3(1.886156f, 0.150499f, 178);
		Run(50);
		Assert.Equal(400, Find("road0").transform.position.z);
		Assert.Equal(240, Find("road1").transform.position.z);
	}

	[Fact]
	public void CameraFollowsThePlayerInZOnly() {
		Load(1);
		Run(50, "d");
		var camera = Find("Main Camera").transform.position;
		// Steering moves the player sideways, but the camera stays at x 0, y 3; only z follows, 8
		// behind.
		Assert.Equal(new Vector3(0, 3, Player.transform.position.z - 8), camera);
	}

	[Fact]
	public void LightsToggleTogetherOnTimeOnAndTimeOff() {
		Load(1);
		GameObject red = Find("redLight"), blue = Find("blueLight");
		// The lights have swapped once by 0.1 s and back again by 0.18 s. They hold until 0.58 s
		// and are swapped again by 0.68 s.
		Run(5);
		Assert.True(!red.active && blue.active);
		Run(4);
		Assert.True(red.active && !blue.active);
		Run(20);
		Assert.True(red.active && !blue.active);
		Run(5);
		Assert.True(!red.active && blue.active);
	}

	[Fact]
	public void WheelColliderCarSetsTorqueSteerGearsSoundAndSpeedLabel() {
		Load(1);
		var control = Get<CarControl>("wheelCar");
		WheelCollider left = control.FrontLeftWheel, right = control.FrontRightWheel;
		Run(1, "w", "d");
		// With the car at rest, full throttle in the first gear gives 230 divided by its ratio
		// 4.31, and steering uses the 30 degree low-speed angle.
		Assert.Equal(230 / 4.31f, right.motorTorque);
		Assert.Equal(30, right.steerAngle);
		Assert.Equal(new Vector3(0, -0.75f, 0.25f), control.rigidbody.centerOfMass);
		control.rigidbody.velocity = new Vector3(0, 0, 12);
		Run(2, "s", "a");
		Assert.Equal(-230 / 4.31f, left.motorTorque);
		Assert.Equal(-10, left.steerAngle);
		Assert.Equal(-10, right.steerAngle);
		// 12 m/s is 26.8 mph, shown rounded as 27.
		Assert.Equal("27 MPH", Find("mph").GetComponent<GUIText>().text);
		Assert.Equal(0.55f, control.engineAudio.volume, 0.001);
		Assert.Equal(Mathf.Lerp(0.4f, 1.5f, 0.6f), control.engineAudio.pitch, 0.001);
		foreach (var (speed, pitch) in new[] { (22f, Mathf.Lerp(0.5f, 1.45f, 22 / 30f)), (30f, Mathf.Lerp(0.5f, 1.3f, 0.75f)) }) {
			control.rigidbody.velocity = new Vector3(0, 0, speed);
			Run(1);
			Assert.Equal(pitch, control.engineAudio.pitch, 0.001);
		}
		// Up to the first gear under the maximum, kept when none fits, up to the top, down to the highest above the minimum.
		foreach (var (rpm, gear) in new[] { (1000, 1), (100, 1), (3000, 5), (500, 1) }) {
			left.rpm = right.rpm = rpm;
			Run(1);
			Assert.Equal(gear, control.CurrentGear);
		}
		var slip = control.wheelSlipAudio;
		// A sideways slip of 0.77 still plays the slip sound at volume 0.25; 0.75 stops it and
		// sets the volume to 0.
		foreach (var (sideways, playing) in new[] { (0.8f, true), (0.77f, true), (0.75f, false) }) {
			control.rearWheelCollider.groundHit.sidewaysSlip = sideways;
			Run(1);
			Assert.Equal(playing, slip.isPlaying);
			Assert.Equal(playing ? 0.25f : 0, slip.volume);
		}
	}

	[Fact]
	public void WheelSitsOnTheGroundOrHangsTurnsAndSpawnsSlipThatIsRemovedAfterItsTime() {
		Load(1);
		var wheel = Find("FrontLeft").transform;
		var collider = Get<WheelCollider>("FrontLeftCollider");
		Run(1);
		// Worked: on the ground, whose top is at y 0, the wheel rests at its radius, 0.4. Moved to
		// x 40, off the ground's x 15 to 25, it hangs the 0.2 suspension lower, at 0.3.
		Assert.Equal(0.4f, wheel.position.y, 0.001);
		Find("wheelCar").transform.position = new Vector3(40, 0.5f, 0);
		collider.rpm = 60;
		Run(5, "d");
		Assert.Equal(0.3f, wheel.position.y, 0.001);
		// 60 rpm is 360 degrees a second, so four 0.02 s steps give 28.8 degrees.
		Assert.Equal(360 * 0.02f * 4, wheel.rotation.eulerAngles.x, 0.01);
		Assert.Equal(30, wheel.rotation.eulerAngles.y, 0.01);
		collider.groundHit.sidewaysSlip = 2;
		Run(1);
		collider.groundHit.sidewaysSlip = 0;
		Run(49);
		// The copy made by the slip of 2 is still there after 49 more frames and gone three frames
		// later.
		Assert.Contains(Engine.scene, g => g.name == "slip(Clone)");
		Run(3);
		Assert.DoesNotContain(Engine.scene, g => g.name == "slip(Clone)");
	}

	[Fact]
	public void PoliceCarKeepsGoingAtTenEasesBackToItsLaneAndMeasuresItsMesh() {
		Load(1);
		var police = Find("police");
		Run(1);
		police.GetComponent<Rigidbody>().velocity = Vector3.zero;
		// Stopped and moved 1 off its lane at x 8, the car is back to speed 10 after 10 frames and
		// halfway back, at 8.5. After 20 more frames it is in its lane.
		police.transform.position = new Vector3(9, 0.15f, 0);
		Run(10);
		Assert.Equal(new Vector3(0, 0, 10), police.GetComponent<Rigidbody>().velocity);
		Assert.Equal(8.5f, police.transform.position.x, 0.001);
		Run(20);
		Assert.Equal(8, police.transform.position.x);
		// width is half the mesh's x size: a size of 2 gives 1, and 3 gives 1.5.
		Assert.Equal(1, police.GetComponent<meshLenght>().width);
		police.GetComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, new Vector3(3, 1, 1));
		Run(1);
		Assert.Equal(1.5f, police.GetComponent<meshLenght>().width);
	}

	[Fact]
	public void HudFollowsTheScreenSize() {
		Load(1);
		var hud = Find("hud").transform;
		Run(1);
		// At 1280 by 720 the scale is 1280/4 by 720/8, matching the widthModifier and
		// heightModifier set in Levels.
		Assert.Equal(new Vector3(320, 90, 1), hud.localScale);
		Assert.Equal(new Vector3(960, 360, 30), hud.localPosition);
		Screen.SetResolution(1920, 1080, true);
		Run(1);
		// The resolution is put back before the asserts, so a failed assert does not leave 1920 by
		// 1080 to later tests.
		Screen.SetResolution(1280, 720, true);
		Assert.Equal(new Vector3(480, 135, 1), hud.localScale);
		Assert.Equal(new Vector3(1440, 540, 30), hud.localPosition);
	}
}
