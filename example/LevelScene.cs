// The level scene that Unity would load: every object that the scripts find by name, tag or child
// index, with the fields that they use set as the inspector would. Art is named placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CnControls;
using UnityStandardAssets.Cameras;

/// <summary>
/// All objects are made in one Build call before any frame runs, so while Engine.running is still
/// false SetActive and AddComponent wake nothing, and every script's Awake, OnEnable and Start wait
/// for the first Engine frame.
/// </summary>
public static class LevelScene
{
	// A scene object by name, found even while inactive.
	public static GameObject Find (string name)
	{
		// Unlike GameObject.Find, this also sees objects under hidden parents; with a repeated
		// name the earliest made wins, and an unknown name gives null.
		return Engine.objects.FirstOrDefault(g => g.name == name);
	}

	static GameObject Make (string name, GameObject parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		// worldPositionStays is false, so the local position stays zero and the child sits exactly
		// at its parent's position.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	static GameObject Make (string name, string tag, float x, float y, float z, params Type[] types)
	{
		var go = Make(name, null, types);
		go.tag = tag;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static GameObject Hidden (string name, GameObject parent, params Type[] types)
	{
		var go = Make(name, parent, types);
		// Made inactive before the first frame, so its scripts and its children's get no Awake or
		// Start until something activates it.
		go.SetActive(false);
		return go;
	}

	static T[] Art<T> (params string[] names) where T : UnityEngine.Object, new()
	{
		return names.Select(n => new T { name = n }).ToArray();
	}

	/// <summary>
	/// Children are added as Pic, Health, Power, so they sit at child indices 0, 1 and 2; "Player"
	/// gives PlayerProfile holding PlayerPic, PlayerHealth and PlayerPower.
	/// </summary>
	static GameObject Profile (string who, GameObject parent)
	{
		var profile = Make(who + "Profile", parent);
		Make(who + "Pic", profile, typeof(Image));
		Make(who + "Health", profile, typeof(Slider));
		Make(who + "Power", profile, typeof(Slider));
		return profile;
	}

	public static void Build ()
	{
		// Creation order matters: the Engine wakes and updates behaviours in the order their
		// objects were made, so HUD's Awake, Start and Update run before those of the objects
		// below.
		var hudObject = Make("HUD", null, typeof(HUD));
		var gamePlayHud = Make("GamePlayHUD", hudObject);
		var menus = Make("Menus", hudObject);
		var hud = hudObject.GetComponent<HUD>();
		hud.mapCam = Make("MapCam", hudObject);
		hud.externalArea = Make("ExternalArea", hudObject);
		hud.joystick = Make("Joystick", gamePlayHud, typeof(SimpleJoystick)).GetComponent<SimpleJoystick>();
		hud.superPowerBtn = Make("SuperPowerBtn", gamePlayHud, typeof(Button)).GetComponent<Button>();
		hud.showCamBtn = Make("ShowCamBtn", gamePlayHud, typeof(Button), typeof(Image)).GetComponent<Button>();
		hud.weaponSwitchBtn = Make("WeaponSwitchBtn", gamePlayHud, typeof(Button)).GetComponent<Button>();
		hud.killCounter = Make("KillCounter", Make("KillCounterBg", gamePlayHud, typeof(Image)), typeof(Text)).GetComponent<Text>();
		hud.releaseCounter = Make("ReleaseCounter", Make("ReleaseCounterBg", gamePlayHud, typeof(Image)), typeof(Text)).GetComponent<Text>();
		hud.playerProfile = Profile("Player", gamePlayHud);
		hud.enemyProfile = Profile("Enemy", gamePlayHud);
		// NextLevelBtn is itself active but lies under the hidden LevelCompleted, so it only goes
		// live once that menu and Menus are both shown.
		hud.nextLevelBtn = Make("NextLevelBtn", Hidden("LevelCompleted", menus), typeof(Button)).GetComponent<Button>();
		Hidden("LevelFailed", menus);
		Hidden("LevelPaused", menus);
		hud.objectiveTxt = Make("ObjectiveText", Hidden("LevelObjective", menus), typeof(Text)).GetComponent<Text>();
		Hidden("RateUs", menus);
		// Menus goes inactive after its children exist, and each menu is hidden on its own too, so
		// showing Menus alone shows no menu.
		menus.SetActive(false);
		hud.playerProfilePics = Art<Sprite>("PlayerPicture");
		hud.enemyProfileProfilePics = Art<Sprite>("PolicePicture", "PrisonerPicture");
		hud.killingCounters = Art<Sprite>("KillCounterEpisode1");
		hud.mapCamBtnSprites = Art<Sprite>("MapCamOn", "MapCamOff");

		var soundObject = Make("SoundManager", "SoundManager", 0, 0, 0, typeof(SoundManager));
		var sound = soundObject.GetComponent<SoundManager>();
		// Both sources sit on one object, so GetComponent<AudioSource>() would return the first,
		// soundSource.
		sound.soundSource = soundObject.AddComponent<AudioSource>();
		sound.musicSource = soundObject.AddComponent<AudioSource>();
		sound.sounds = Art<AudioClip>("ClickSound");
		// PlayMusic indexes this order: 0 is MenuMusic, 1 GamePlayMusic, up to 4 PauseMusic; index
		// 5 throws.
		sound.music = Art<AudioClip>("MenuMusic", "GamePlayMusic", "FailedMusic", "CompletedMusic", "PauseMusic");

		var player = Make("Player", "Player", 0, 0, 0, typeof(PlayerController), typeof(Animation));
		// Both start hidden with weaponIndex -1, so the first ShowNextWeapon(true) shows Sword at
		// (−1+1)%2 = 0, the next hides it and shows Gun, and a third wraps back to Sword.
		player.GetComponent<PlayerController>().weapons = new[] { Hidden("Sword", player), Hidden("Gun", player) };
		Make("Model", player);
		// One unit above the player's origin; it follows the player, since a child's world
		// position adds its parent's.
		Make("RocketTarget", player).transform.localPosition = new Vector3(0, 1, 0);

		var gameplay = Make("Gameplay_Script", null, typeof(Gameplay_Script_Handler), typeof(RobotTransformController));
		var handler = gameplay.GetComponent<Gameplay_Script_Handler>();
		handler.selectedLevel_Prefs = 1;
		// Ten entries; with selectedLevel_Prefs 1 and level-minus-one indexing the count is 3.
		handler.TotalEnemies = new[] { 3, 3, 4, 5, 4, 3, 5, 7, 7, 8 };
		handler.FiringControls = Make("FiringControls", null);
		handler.FireRocket = Make("FireRocket", null);
		handler.weaponsStuff = Make("WeaponsStuff", null);
		var robot = gameplay.GetComponent<RobotTransformController>();
		robot.myRobot = player;
		robot.TransformRobo = Hidden("TransformRobo", null, typeof(Animation));
		robot.transformRobo = robot.TransformRobo.GetComponent<Animation>();
		// The car sits five units along x from the player, is kinematic, and its ConvertIntoRobo
		// gets a reference back to this controller.
		robot.car = Make("Car", "PlayerCar", 5, 0, 0, typeof(Rigidbody), typeof(Collider), typeof(ConvertIntoRobo));
		robot.car.GetComponent<Rigidbody>().isKinematic = true;
		robot.car.GetComponent<ConvertIntoRobo>().RobotTransform_Controller = robot;
		robot.MyRobotControls = Make("RobotControls", null);
		// The car-side controls and RCCCamera start hidden while RobotControls, MainCamera and
		// AnimationCamera are live.
		robot.CarControls = Hidden("CarControls", null);
		robot.MainCamera = Make("MainCamera", null);
		robot.AnimaionCamera = Make("AnimationCamera", null);
		robot.RCCCamera = Hidden("RCCCamera", null);
		robot.introRobo_Button = Make("IntroRoboButton", null, typeof(Animator));
		robot.LaserButton = Make("LaserButton", null);
		robot.MiniGunButton = Make("MiniGunButton", null);
		robot.LaserGun_stuff = Make("LaserGun", null);
		robot.MiniGun_stuff = Make("MiniGun", null);
		Make("TransformSounds", null, typeof(AudioSource)).GetComponent<AudioSource>().clip = new AudioClip { name = "TransformSound" };
		Make("MultipurposeCameraRig", null, typeof(AutoCam));
		Make("EnemyArea", "EnemyArea", 20, 0, 0, typeof(Collider));

		var cutscene = Make("CutsceneLifeTime", null, typeof(CutsceneLifeTime)).GetComponent<CutsceneLifeTime>();
		cutscene.Delay_time = 20;
		cutscene.CutSceneStuff = Hidden("CutsceneStuff", null);
		cutscene.GamePlayStuff = Hidden("GamePlayStuff", null);
		cutscene.Canvas_stuff = Make("CanvasStuff", null);
		cutscene.controls = Make("Controls", null);
		cutscene.player_car = robot.car;
		// The guard lies under the hidden CutsceneStuff, so its CutsceneHandler, agent and
		// animation stay asleep until CutsceneStuff is activated.
		var guard = Make("Guard", cutscene.CutSceneStuff, typeof(CutsceneHandler), typeof(NavMeshAgent), typeof(Animation), typeof(Collider)).GetComponent<CutsceneHandler>();
		guard.Power = 500;
		// CutsceneStuff is a root at the origin, so these local points are also world points:
		// (4,0,0), (4,0,4) and (0,0,4).
		guard.patrolWayPoints = new[] { Point("WayPoint1", cutscene.CutSceneStuff, 4, 0), Point("WayPoint2", cutscene.CutSceneStuff, 4, 4), Point("WayPoint3", cutscene.CutSceneStuff, 0, 4) };
		guard.lookAtTarget = Point("LookTarget", cutscene.CutSceneStuff, 0, 10);
		guard.Rcc_canvas = Make("RccCanvas", cutscene.CutSceneStuff);
		guard.GP_canvas = Make("GPCanvas", cutscene.CutSceneStuff);

		Make("Launcher", "Launcher", 0, 0, -20);
		// Enemy1 with 300 health dies from applyDamage(300): 300 − 300 = 0, which counts a kill
		// and destroys it, hidden marker child included.
		Enemy("Enemy1", "Marker1", 300, -14);
		Enemy("Enemy2", "Marker2", 500, -32);
		// Prefabs is hidden but its children keep their own active flag true, so a copy made by
		// Instantiate, which has no parent, is live at once.
		var prefabs = Hidden("Prefabs", null);
		var rocket = Hidden("Rocket", null, typeof(HomingMissile_Launcher)).GetComponent<HomingMissile_Launcher>();
		rocket.transform.position = new Vector3(0, 0, -20);
		rocket.explosiveDamage = Make("ExplosiveDamage", prefabs, typeof(HitParticles_Enabler));
		rocket.explosion = Make("Explosion", prefabs, typeof(DisableMe));

		var canvas = Make("Canvas", null, typeof(RectTransform));
		// With a 1280 by 720 Screen this is (640, 360, 0); integer division drops the half on an
		// odd size.
		canvas.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Hidden("Dialog", canvas, typeof(RectTransform), typeof(DialogAnimation));
		Make("HintText", canvas, typeof(Text), typeof(Hint_Populate_Data)).GetComponent<Hint_Populate_Data>().hint_data =
			new[] { "Turn into a car to cross the city.", "Defend to take no damage.", "Rockets find the nearest enemy." };
		var popup = Make("Popup", canvas, typeof(DisableMe)).GetComponent<DisableMe>();
		popup.destroy = false;
		popup.time = 2;
	}

	/// <summary>
	/// The point lies on the parent's ground plane at y = 0, and its Transform is returned because
	/// waypoints and targets are held as Transforms.
	/// </summary>
	static Transform Point (string name, GameObject parent, float x, float z)
	{
		var point = Make(name, parent);
		point.transform.localPosition = new Vector3(x, 0, z);
		return point.transform;
	}

	static void Enemy (string name, string marker, int health, float z)
	{
		var enemy = Make(name, "Enemy", 0, 0, z, typeof(HealthManager), typeof(EnemyAI));
		enemy.GetComponent<HealthManager>().health = health;
		Hidden(marker, enemy);
	}
}
