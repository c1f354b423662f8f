// The "game" scene as its scene file holds it. Paths used by the play script and tests:
// Player/Car0..2 (tag Player, one per garage car), Player/Hands, Race/Bot0..5 (tag Enemy)
// Missions/Track0..2/{Start,BotPlace0..5,Checkpoints/Checkpoint0..3} (Track1: timer 20 s, Drag; others GetFinish)
// GameCanvas/{StartTimer/StartTimerText,TimerText,LapText,PlaceText,DebugMissionText,InGameTimer/Timer/Text,ResetButton,RestartButton}
// GameCanvas/WinMenu/{NextButton,RestartButton,MenuButton,Levels/Level0..2,RewardText,FinalTimeText,FinalPlaceText}
// GameCanvas/LoseMenu/{RestartButton,MenuButton,LoseText}, GameCanvas/LoadingScreen, GameCanvas/Tutorial/TutorialPanel/CloseButton
// Main Camera, Ground, Waypoints, Switcher/{Summer,Winter,Desert,Dirt,Water}, Directional Light, Street/Prop0..3,
// Obstacles/Obstacle0..2, ZoneBorders/Border0..2, TextManager/TextObject/Text, RandomMissions/Point0..2, SuccesMissions/Point0..2
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class GameScene
{
	/// <summary>
	/// Wheel names in the order the loop in Build hands them out: w[0] to w[3] become the
	/// front-left, front-right, rear-left and rear-right colliders of the car controller, and each
	/// child is named with "Wheel" appended, such as "RearLeftWheel".
	/// </summary>
	static readonly string[] Wheels = { "FrontLeft", "FrontRight", "RearLeft", "RearRight" };
	/// <summary>
	/// One entry per switcher terrain: the array length sizes switcher.terrains, and index 1
	/// ("Winter") is the one given isWaterIce.
	/// </summary>
	static readonly string[] Seasons = { "Summer", "Winter", "Desert" };

	/// <summary>
	/// Builds a mesh with only its bounds set and no vertices. The centre is raised by half the
	/// height, so the box rests on the origin: Box(2, 1.5f, 4) spans y from 0 to 1.5.
	/// </summary>
	static Mesh Box(float x, float y, float z)
	{
		return new Mesh { bounds = new Bounds(new Vector3(0, y / 2, 0), new Vector3(x, y, z)) };
	}

	/// <summary>
	/// A material that only has a name, such as "WinterSky" or "Red".
	/// </summary>
	static Material Mat(string name)
	{
		return new Material { name = name };
	}

	/// <summary>
	/// Shared body for player cars and bots. The tag matters later: Checkpoint counts a
	/// "Player"-tagged collider as racer 0. The "Base" child's 2 by 1.5 by 4 box mesh becomes
	/// CarInfos.baseModelMeshFilter. The caller then adds wheels or an AI driver.
	/// </summary>
	static GameObject Car(string name, GameObject parent, string tag)
	{
		GameObject car = Obj(name, parent);
		car.tag = tag;
		car.AddComponent<Rigidbody>().mass = 1500;
		car.AddComponent<BoxCollider>();
		car.AddComponent<RCCCarControllerV2>();
		MeshFilter baseMesh = Add<MeshFilter>("Base", car);
		baseMesh.sharedMesh = Box(2, 1.5f, 4);
		car.AddComponent<CarInfos>().baseModelMeshFilter = baseMesh;
		return car;
	}

	public static void Build()
	{
		GameController gc = Add<GameController>("GameController");

		// The ground is only a collider; its layer comes from the "Terrain" layer name.
		Add<BoxCollider>("Ground").gameObject.layer = LayerMask.NameToLayer("Terrain");
		RCCAIWaypointsContainer waypoints = Add<RCCAIWaypointsContainer>("Waypoints");

		GameObject cam = Obj("Main Camera").At(0, 5, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<RCCCarCamera>();
		// GameController.Start later points this orbit camera at the player's current car and
		// calls Init.
		gc.orbitCamera = cam.AddComponent<RCCCameraOrbit>();

		PlayerController player = gc.player = Add<PlayerController>("Player");
		// Three player cars, one per garage car, and each gets the same set of components.
		player.Cars = new GameObject[3];
		for (int i = 0; i < player.Cars.Length; i++)
		{
			GameObject car = player.Cars[i] = Car("Car" + i, player.gameObject, "Player");
			WheelCollider[] w = new WheelCollider[4];
			for (int k = 0; k < w.Length; k++)
			{
				w[k] = Add<WheelCollider>(Wheels[k] + "Wheel", car);
				// Only the spring force is set; damper and target position stay at their defaults.
				w[k].suspensionSpring = new JointSpring { spring = 35000 };
			}
			RCCCarControllerV2 rcc = car.GetComponent<RCCCarControllerV2>();
			rcc.FrontLeftWheelCollider = w[0];
			rcc.FrontRightWheelCollider = w[1];
			rcc.RearLeftWheelCollider = w[2];
			rcc.RearRightWheelCollider = w[3];
			car.AddComponent<KostilBody>();
			RCCCarCameraConfig config = car.AddComponent<RCCCarCameraConfig>();
			// Each camera config starts disabled. Its distance grows with the car index: cars 0, 1
			// and 2 get 10, 12 and 14.
			config.enabled = false;
			config.distance = 10 + 2 * i;
			config.height = 5;
			Add<CabinaCameraPosition>("CabinaCamera", car);
			car.AddComponent<Modifications>();
			car.AddComponent<ObjectsPhysicsAdd>();
			Add<ParticleSystem>("DrillLeft", car);
			Add<ParticleSystem>("DrillRight", car);
		}
		// The hands sit under Player rather than under a car, so the three cars share one object.
		player.cabinaHands = Add<hands>("Hands", player.gameObject);

		RaceController race = gc.raceController = Add<RaceController>("Race");
		// Six bots, matching the six bots below and the six BotPlace points of each track.
		race.botsCount = 6;
		race.races = new Race[3];
		for (int i = 0; i < race.races.Length; i++)
			race.races[i] = new Race { trackId = i, lapCount = 2 };
		race.bots = new Transform[6];
		Material[] paints = { Mat("Red"), Mat("Blue"), Mat("Green") };
		for (int i = 0; i < race.bots.Length; i++)
		{
			GameObject bot = Car("Bot" + i, race.gameObject, "Enemy");
			race.bots[i] = bot.transform;
			// Every bot follows the same waypoints container.
			bot.AddComponent<RCCAICarController>().waypointsContainer = waypoints;
			// Racer ids start at 1 because TaskController keeps racer 0 for the player: Bot0 is
			// racer 1 and Bot5 is racer 6.
			bot.AddComponent<RacerId>().id = i + 1;
			// Even bots (0, 2, 4) get a random ATV body and odd bots (1, 3, 5) get a moto rider.
			if (i % 2 == 0)
			{
				RandomATV atv = bot.AddComponent<RandomATV>();
				MeshRenderer body = Add<MeshRenderer>("Body", bot);
				body.gameObject.AddComponent<MeshFilter>();
				atv.renderers = new[] { body };
				// One mesh list holding two box sizes and one material list holding the three
				// paints, both for the single Body renderer.
				atv.meshs = new[] { new ListMeshs { meshs = new[] { Box(1.5f, 1, 2), Box(1.6f, 1.2f, 2.2f) } } };
				atv.materials = new[] { new ListMaterials { materials = paints } };
			}
			else
			{
				RandomMotoHero hero = bot.AddComponent<RandomMotoHero>();
				hero.renderers = new[] { Add<SkinnedMeshRenderer>("Rider", bot) };
				// Riders draw from the same paints array as the ATVs.
				hero.materials = paints;
			}
		}

		MissionManager missions = gc.missionManager = Add<MissionManager>("Missions");
		missions.taskController = missions.gameObject.AddComponent<TaskController>();
		missions.missions = new MultiMission[3];
		for (int t = 0; t < missions.missions.Length; t++)
		{
			// Tracks are 400 apart along x: Track0 is centred at x 0, Track1 at 400 and Track2 at
			// 800.
			float cx = t * 400;
			MultiMission track = missions.missions[t] = Add<MultiMission>("Track" + t, missions.gameObject);
			track.description = "Track " + t;
			track.timeToLap = 145;
			GameObject start = Obj("Start", track.gameObject).At(cx, 0, -100);
			for (int b = 0; b < 6; b++)
				Obj("BotPlace" + b, track.gameObject).At(cx + (b % 2 == 0 ? -4 : 4), 0, -108 - 6 * (b / 2));
			GameObject cps = Obj("Checkpoints", track.gameObject);
			for (int k = 0; k < 4; k++)
			{
				// The four checkpoints lie on a circle of radius 100 around (cx, 0, 0), a quarter
				// turn apart. Checkpoint0 is at cx+100, z 0; Checkpoint1 at cx, z 100; Checkpoint2
				// at cx-100, z 0; and Checkpoint3 at about cx, z -100, next to Start. Child order
				// is driving order.
				float a = k * MathF.PI / 2;
				BoxCollider trigger = Add<BoxCollider>("Checkpoint" + k, cps);
				trigger.gameObject.At(cx + 100 * MathF.Cos(a), 0, 100 * MathF.Sin(a));
				trigger.isTrigger = true;
				trigger.gameObject.AddComponent<Checkpoint>();
			}
			// The ids are set first, then every checkpoint is hidden. TaskController.Navigator
			// shows them again through Activate(true) when a mission starts.
			cps.AddComponent<SetCheckpointsIds>().SetIds();
			for (int k = 0; k < cps.transform.childCount; k++)
				cps.transform.GetChild(k).gameObject.SetActive(false);
			track.multiMission = new[] { new Mission {
				// Only Track1 is a Drag mission that needs its 20 s timer; the others are
				// GetFinish. A progressToFinish of 2 means two laps, because TaskController raises
				// progress by 1 each time the player's lap count grows.
				missionType = t == 1 ? MissionManager.MissionType.Drag : MissionManager.MissionType.GetFinish,
				key = "Track" + t, progressToFinish = 2, isNeedTimer = t == 1, timerDuration = 20,
				positionStart = start.transform, checkpoints = cps.transform } };
		}

		GameObject canvas = Obj("GameCanvas");
		GameMenu menu = gc.gameMenu = canvas.AddComponent<GameMenu>();
		// The countdown panel starts hidden and shows "3".
		menu.startTimerGO = Obj("StartTimer", canvas, false);
		menu.startTimerText = Label("StartTimerText", menu.startTimerGO, "3");
		menu.timerText = Label("TimerText", canvas, "0");
		menu.lapText = Label("LapText", canvas);
		menu.placeText = Label("PlaceText", canvas, "1");
		menu.debugMissionText = Label("DebugMissionText", canvas);
		// The in-game timer's parent starts hidden, so the timer and its Text child are inactive
		// in the hierarchy.
		menu.InGameTimer = Add<Timer>("Timer", Obj("InGameTimer", canvas, false));
		menu.InGameTimer.timerText = Label("Text", menu.InGameTimer.gameObject);
		menu.resetButtonGO = Button("ResetButton", canvas, menu.OnResetButtonClick).gameObject;
		menu.restartButtonGO = Button("RestartButton", canvas, menu.OnRestartButtonClick).gameObject;
		// These buttons are created active and wired first, then hidden.
		menu.resetButtonGO.SetActive(false);
		menu.restartButtonGO.SetActive(false);

		GameObject win = menu.winMenu = Obj("WinMenu", canvas, false);
		menu.nextMissionButtonGO = Button("NextButton", win, menu.OnNextButtonClick).gameObject;
		// This restart button and the menu button are not stored on GameMenu; only their click
		// handlers reach it.
		Button("RestartButton", win, menu.OnRestartButtonClick);
		Button("MenuButton", win, menu.OnMenuButtonClick);
		GameObject levels = Obj("Levels", win);
		for (int i = 0; i < 3; i++)
			Button("Level" + i, levels, null, (i + 1).ToString()).gameObject.AddComponent<LevelButton>().id = i;
		menu.rewardText = Label("RewardText", win);
		menu.finalTimeText = Label("FinalTimeText", win);
		menu.finalPlaceText = Label("FinalPlaceText", win);

		GameObject lose = menu.loseMenu = Obj("LoseMenu", canvas, false);
		Button("RestartButton", lose, menu.OnRestartButtonClick);
		Button("MenuButton", lose, menu.OnMenuButtonClick);
		menu.loseText = Label("LoseText", lose);
		menu.loadingScreenGO = Obj("LoadingScreen", canvas, false);

		Tutorial tutorial = Add<Tutorial>("Tutorial", canvas);
		tutorial.TutorialPanel = Obj("TutorialPanel", tutorial.gameObject, false);
		Button("CloseButton", tutorial.TutorialPanel, tutorial.OnCloseButtonClick, "OK");
		Add<Image>("Logo", canvas).gameObject.AddComponent<GetImageSize>();

		Switcher switcher = Add<Switcher>("Switcher");
		switcher.isNeedLoadFromData = true;
		switcher.terrains = new LocationInfo[Seasons.Length];
		// Each season gets its own sky, dirt and water materials. Ambient colour shifts with i:
		// (0.5, 0.6, 0.8), then (0.7, 0.6, 0.6), then (0.9, 0.6, 0.4). Light intensity drops to 1,
		// 0.8 and 0.6.
		for (int i = 0; i < Seasons.Length; i++)
			switcher.terrains[i] = new LocationInfo {
				skybox = Mat(Seasons[i] + "Sky"), dirtMaterial = Mat(Seasons[i] + "Dirt"), waterMaterial = Mat(Seasons[i] + "Water"),
				ambientSkyColor = new Color(0.5f + 0.2f * i, 0.6f, 0.8f - 0.2f * i), isWaterIce = i == 1,
				terrainGO = Obj(Seasons[i], switcher.gameObject), directionalLightIntensity = 1 - 0.2f * i };
		switcher.dirtsMeshRenderers = new[] { Add<MeshRenderer>("Dirt", switcher.gameObject) };
		MeshRenderer water = Add<MeshRenderer>("Water", switcher.gameObject);
		// The water gets the "Water" layer and a trigger collider, so it registers overlaps
		// instead of blocking cars.
		water.gameObject.layer = LayerMask.NameToLayer("Water");
		water.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		switcher.waterMeshRenderers = new[] { water };
		switcher.directionalLight = Add<Light>("Directional Light");

		GameObject street = Obj("Street");
		street.AddComponent<ResetObstacles>();
		for (int i = 0; i < 4; i++)
		{
			// Four street props in a row at x 20, 25, 30 and 35, at height 0.5 and z -60, each on
			// the "Street" layer with a solid collider.
			GameObject prop = Obj("Prop" + i, street).At(20 + 5 * i, 0.5f, -60);
			prop.layer = LayerMask.NameToLayer("Street");
			prop.AddComponent<BoxCollider>();
		}
		GameObject obstacles = Obj("Obstacles");
		for (int i = 0; i < 3; i++)
		{
			GameObject obstacle = Obj("Obstacle" + i, obstacles).At(60, 0.5f, -40 + 10 * i);
			obstacle.tag = "Obstacle";
			// A kinematic body with a trigger collider lets ObstacleTrigger get trigger events
			// without the obstacle being moved by physics. The obstacles sit at x 60, z -40, -30
			// and -20.
			obstacle.AddComponent<Rigidbody>().isKinematic = true;
			obstacle.AddComponent<BoxCollider>().isTrigger = true;
			obstacle.AddComponent<ObstacleTrigger>();
		}
		ZoneBordersController borders = Add<ZoneBordersController>("ZoneBorders");
		borders.borders = new GameObject[3];
		for (int i = 0; i < borders.borders.Length; i++)
			borders.borders[i] = Obj("Border" + i, borders.gameObject).At(150 + 400 * i, 0, 0);

		TextManager textManager = Add<TextManager>("TextManager");
		GameObject textObject = Obj("TextObject", textManager.gameObject, false);
		Label("Text", textObject);
		// TextManager's textObject field is non-public, so it is set through reflection. If that
		// field is renamed, GetField returns null and this line throws.
		typeof(TextManager).GetField("textObject", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(textManager, textObject);

		GameObject[] points = { Add<RandomizeMissionIds>("RandomMissions").gameObject, Add<SuccesMissionIds>("SuccesMissions").gameObject };
		for (int p = 0; p < points.Length; p++)
			for (int i = 0; i < 3; i++)
				Add<GetMissionPoint>("Point" + i, points[p]).gameObject.At(-50 + 50 * i, 0, 50 + 50 * p);
		Add<Screenshoter>("Screenshoter");
	}
}
