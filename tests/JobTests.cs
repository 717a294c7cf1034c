/*
 * Drives the level scene through one gameplay job per test. Each test sets the static or
 * PlayerPrefs state the job starts from, advances time with Wait, and fires triggers and
 * collisions through Call. It then checks which objects are active, which clip plays, where
 * objects stand and what was logged to the captured output. Most delays are bracketed by one
 * assert just before the expected moment and one just after it, so each test pins a timing to
 * within about two tenths of a second.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

// One test a job of ../shared/JOBS.md, started the way the table says.
public class JobTests : SceneTest
{
	[Fact]
	public void J01_RobotTurnsIntoCar ()
	{
		Get<Gameplay_Script_Handler>("Gameplay_Script").selectedLevel_Prefs = 3;
		Find("Player").transform.position = new Vector3(10, 0, 5);
		Wait(0.1f);
		// The player hides at once, and TransformRobo appears 2 units above the player's (10, 0,
		// 5) at yaw 270. The weapon UI goes off at level index 3, while index 2 keeps it, as
		// RuleTests shows.
		Get<RobotTransformController>("Gameplay_Script").convertToTransform(false);
		Assert.False(Active("Player"));
		Assert.Equal("intocar", Get<Animation>("TransformRobo").playing);
		AssertAt(new Vector3(10, 2, 5), Find("TransformRobo").transform.position);
		Assert.Equal(270, Find("TransformRobo").transform.eulerAngles.y);
		Assert.False(Active("FiringControls") || Active("FireRocket") || Active("WeaponsStuff"));
		// Car controls are still off 2.2 s after scene start and on by 2.4 s, so the car takes
		// over between those marks, on the player's original ground point.
		Wait(2.1f);
		Assert.False(Active("CarControls"));
		Wait(0.2f);
		Assert.True(Active("Car") && Active("CarControls") && Active("RCCCamera"));
		Assert.False(Active("RobotControls") || Active("MainCamera") || Active("TransformRobo"));
		AssertAt(new Vector3(10, 0, 5), Find("Car").transform.position);
	}

	[Fact]
	public void J02_CarTurnsBackIntoRobotInEnemyArea ()
	{
		// Tutorial_Done = 1 at level index 3 is the state in which leaving the car is expected to
		// restore firing, keep the rocket, minigun and laser buttons off, unfreeze the car and
		// stop the intro button's animator.
		PlayerPrefs.SetInt("Tutorial_Done", 1);
		Get<Gameplay_Script_Handler>("Gameplay_Script").selectedLevel_Prefs = 3;
		Find("Car").transform.position = new Vector3(7, 0, 3);
		Wait(0.1f);
		// Call reaches OnTriggerEnter by reflection, public or not, and passes the EnemyArea
		// collider as a trigger contact would.
		Call(Get<ConvertIntoRobo>("Car"), "OnTriggerEnter", Get<Collider>("EnemyArea"));
		Assert.Equal("intorobo", Get<Animation>("TransformRobo").playing);
		AssertAt(new Vector3(7, 0, 3), Find("TransformRobo").transform.position);
		Assert.False(Active("Car"));
		// By 2.3 s after the trigger the robot is back at the car's (7, 0, 3), and the camera
		// rig's AutoCam targets the player's own transform.
		Wait(2.3f);
		Assert.True(Active("Player") && Active("RobotControls") && Active("MainCamera"));
		Assert.False(Active("AnimationCamera") || Active("CarControls") || Active("RCCCamera"));
		AssertAt(new Vector3(7, 0, 3), Find("Player").transform.position);
		Assert.Same(Find("Player").transform, Get<AutoCam>("MultipurposeCameraRig").target);
		Assert.True(Active("FiringControls") && Active("WeaponsStuff"));
		Assert.False(Active("FireRocket") || Active("MiniGunButton") || Active("LaserButton"));
		Assert.False(Get<Rigidbody>("Car").isKinematic);
		Assert.False(Get<Animator>("IntroRoboButton").enabled);
		Assert.Equal(1.5f, Find("IntroRoboButton").transform.localScale.x);
	}

	[Fact]
	public void J03_GuardPatrolsTheWaypointsInTurn ()
	{
		var guard = Find("Guard").transform;
		// Timeline: at 1 s the guard idles on WayPoint1, by 4 s it runs, at 5 s it stands on
		// WayPoint2, and at 13 s it is back on WayPoint1.
		Wait(1);
		AssertAt(Find("WayPoint1").transform.position, guard.position);
		Assert.Equal("Idle", Get<Animation>("Guard").playing);
		Wait(3);
		Assert.Equal("runing", Get<Animation>("Guard").playing);
		Wait(1);
		AssertAt(Find("WayPoint2").transform.position, guard.position);
		Wait(8);
		AssertAt(Find("WayPoint1").transform.position, guard.position);
		// The last argument gives the precision for xUnit's float Equal, so the heading must match
		// 338.2 to one decimal place.
		Assert.Equal(338.2f, guard.eulerAngles.y, 1);
	}

	[Fact]
	public void J04_GuardKicksTheCar ()
	{
		Wait(0.1f);
		var guard = Find("Guard").transform.position;
		// The kick starts on the same call as the car's trigger contact, with both canvases left
		// active.
		Call(Get<CutsceneHandler>("Guard"), "OnTriggerEnter", Get<Collider>("Car"));
		Assert.Equal("Kick", Get<Animation>("Guard").playing);
		Assert.True(Active("RccCanvas") && Active("GPCanvas"));
		Wait(1);
		// The push lands between 1.0 and 1.2 s after the kick, as zero force before and a straight
		// upward 500 after. The guard itself never moves.
		Assert.Equal(Vector3.zero, Get<Rigidbody>("Car").force);
		Wait(0.2f);
		Assert.Equal(new Vector3(0, 500, 0), Get<Rigidbody>("Car").force);
		AssertAt(guard, Find("Guard").transform.position);
	}

	[Fact]
	public void J05_CutsceneThenGameplay ()
	{
		Wait(0.1f);
		Assert.True(Active("CutsceneStuff"));
		Assert.False(Active("CanvasStuff") || Active("Controls") || Active("GamePlayStuff"));
		Wait(19.8f);
		Assert.False(Active("Controls"));
		Wait(0.2f);
		Assert.True(Active("CanvasStuff") && Active("Controls") && Active("GamePlayStuff"));
		Assert.False(Active("CutsceneStuff"));
	}

	[Fact]
	public void J06_HomingMissileHitsTheNearestEnemy ()
	{
		Wait(0.1f);
		Find("Rocket").SetActive(true);
		Wait(0.1f);
		// 0.1 s after launch, with both enemies present, only Marker1 lights, so Enemy1 is the
		// target chosen.
		Assert.True(Active("Marker1"));
		Assert.False(Active("Marker2"));
		Wait(1.6f);
		AssertAt(Find("Enemy1").transform.position, Find("Rocket").transform.position);
		// The collision is built by hand with only gameObject set. 0.02 s later the rocket and
		// Enemy1 are gone, and the police death counter, zeroed by the base constructor, reads 1.
		Call(Get<HomingMissile_Launcher>("Rocket"), "OnCollisionEnter", new Collision { gameObject = Find("Enemy1") });
		Wait(0.02f);
		Assert.Null(Find("Rocket"));
		Assert.Null(Find("Enemy1"));
		Assert.Equal(1, GameConstants.EnemyPoliceDiedCounter);
		Assert.True(Active("ExplosiveDamage(Clone)") && Active("Explosion(Clone)"));
	}

	[Fact]
	public void J07_TimedRemovalCountsAgainOnEachEnable ()
	{
		var popup = Find("Popup");
		Wait(1.5f);
		// Toggling at 1.5 s restarts the timer. The popup is still active 1.9 s after re-enabling
		// and inactive by 2.1 s, 3.6 s from start. It is only deactivated, since Find still
		// returns it.
		popup.SetActive(false);
		popup.SetActive(true);
		Wait(1.9f);
		Assert.True(popup.activeSelf);
		Wait(0.2f);
		Assert.False(popup.activeSelf);
		Assert.NotNull(Find("Popup"));
	}

	[Fact]
	public void J08_HitEffectIsDestroyedAfterTwoSeconds ()
	{
		Wait(0.1f);
		Object.Instantiate(Find("ExplosiveDamage"), Vector3.zero, new Quaternion());
		// The clone stands at 1.9 s and is gone by 2.1 s, a lifetime of about two seconds from
		// instantiation.
		Wait(1.9f);
		Assert.True(Active("ExplosiveDamage(Clone)"));
		Wait(0.2f);
		Assert.Null(Find("ExplosiveDamage(Clone)"));
	}

	[Fact]
	public void J09_DialogSlidesInAndOut ()
	{
		Wait(0.1f);
		var dialog = Find("Dialog");
		dialog.SetActive(true);
		var start = dialog.transform.position;
		// The start must lie exactly on one of the four screen edges, using exact float equality.
		Assert.True(start.x == 0 || start.x == Screen.width || start.y == 0 || start.y == Screen.height);
		Wait(2.1f);
		AssertAt(Find("Canvas").transform.position, dialog.transform.position);
		dialog.GetComponent<DialogAnimation>().exitAnimation();
		// After exitAnimation the dialog stays active at 1.2 s and is off by 1.3 s, strictly
		// outside the screen.
		Wait(1.2f);
		Assert.True(dialog.activeSelf);
		Wait(0.1f);
		Assert.False(dialog.activeSelf);
		var end = dialog.transform.position;
		Assert.True(end.x < 0 || end.x > Screen.width || end.y < 0 || end.y > Screen.height);
	}

	[Fact]
	public void J10_HintsRotateEveryTwoSecondsNeverTwiceInARow ()
	{
		// The base constructor turns hints off, so the flag must be set before the first Wait.
		Hint_Populate_Data.enableHints = true;
		var text = Get<Text>("HintText");
		Wait(0.02f);
		var shown = text.text;
		Assert.StartsWith("Hint: ", shown);
		// At 1.92 s the first hint is unchanged. Each of ten rounds then waits up to 120 steps of
		// 0.02 s, 2.4 s in all, and needs a hint that differs from the one just shown.
		Wait(1.9f);
		Assert.Equal(shown, text.text);
		for (int i = 0; i < 10; i++)
		{
			for (int frame = 0; frame < 120 && text.text == shown; frame++) Wait(0.02f);
			Assert.NotEqual(shown, text.text);
			shown = text.text;
		}
	}

	[Fact]
	public void J11_LevelObjective ()
	{
		GameConstants.currentLevel = 1;
		Wait(0.1f);
		Assert.True(Active("LevelObjective"));
		// The expected text is entry [0, 1] of the table, with currentLevel set to 1 and
		// currentexpisode zeroed by the base constructor.
		Assert.Equal(GameConstants.objectiveTexts[0, 1], Get<Text>("ObjectiveText").text);
		Assert.Equal("PauseMusic", Music);
		Assert.False(Active("GamePlayHUD") || Active("MapCam"));
		Assert.False(Find("ReleaseCounterBg").activeSelf);
		Assert.True(Find("KillCounterBg").activeSelf);
		// Hiding the objective restores the HUD and the map camera and sets the state to GamePlay.
		// StartPlaying relies on this.
		Hud.HideLevelObjective();
		Assert.True(Active("GamePlayHUD") && Active("MapCam"));
		Assert.False(Active("LevelObjective"));
		Assert.Equal(GameConstants.GameState.GamePlay, GameConstants.currentGameState);
	}

	[Fact]
	public void J12_PlayerStatus ()
	{
		GameConstants.currentLevel = 2;
		StartPlaying();
		GameConstants.EnemyPoliceDiedCounter = 1;
		GameConstants.PrisonerSuccessfullyEscaped = 1;
		Get<PlayerController>("Player").currentHealth = 60;
		Wait(0.1f);
		Assert.Equal(100, Get<Slider>("PlayerHealth").maxValue);
		Assert.Equal(60, Get<Slider>("PlayerHealth").value);
		// The counter reads 3 even though EnemyPoliceDiedCounter was set to 1, so the shown kill
		// count is not that counter alone.
		Assert.Equal("3", Get<Text>("KillCounter").text);
		Assert.Equal("1", Get<Text>("ReleaseCounter").text);
	}

	[Fact]
	public void J13_PlayerButtons ()
	{
		StartPlaying();
		var player = Get<PlayerController>("Player");
		var clip = Get<Animation>("Player");
		Hud.PlayerJump();
		Assert.Equal("Jump", clip.playing);
		Hud.PlayerAttack();
		Assert.Equal("Attack", clip.playing);
		Hud.showWeaponSwitchButton();
		Assert.True(Active("WeaponSwitchBtn"));
		Hud.PlayerSwitchWeapon();
		Assert.True(Active("Sword"));
		Hud.PlayerAttack();
		Assert.Equal("ArmedAttack", clip.playing);
		Hud.PlayerSwitchWeapon();
		Assert.True(Active("Gun") && !Active("Sword"));
		Hud.PlayerComboAttack();
		Assert.Equal("SuperAttack02", clip.playing);
		// The combo drains power below 0.5. The button stays locked at 4.9 s and unlocks by 5.1 s,
		// with power back at 5.
		Assert.True(Get<Slider>("PlayerPower").value < 0.5f);
		Wait(4.9f);
		Assert.False(Get<Button>("SuperPowerBtn").interactable);
		Wait(0.2f);
		Assert.True(Get<Button>("SuperPowerBtn").interactable);
		Assert.Equal(5, Get<Slider>("PlayerPower").value);
		// One hit costs 10 health: defending keeps 100, and an undefended hit leaves 90.
		Hud.Defend();
		Hud.PlayerGotHit();
		Assert.Equal(100, player.currentHealth);
		Hud.DefendReleased();
		Hud.PlayerGotHit();
		Assert.Equal(90, player.currentHealth);
		Hud.PlayerDying();
		Assert.Equal("Die", clip.playing);
	}

	[Fact]
	public void J14_PauseAndResume ()
	{
		StartPlaying();
		Hud.PauseLevel();
		// Pausing writes an ad request with argument 3 to the captured console.
		Assert.Contains("ad asked for: 3", output.ToString());
		Assert.Equal("PauseMusic", Music);
		Assert.False(Active("GamePlayHUD") || Active("MapCam"));
		Assert.True(Active("LevelPaused"));
		Assert.Equal(GameConstants.GameState.LevelPaused, GameConstants.currentGameState);
		Hud.ResumeLevel();
		Assert.False(Find("LevelPaused").activeSelf || Active("Menus"));
		Assert.True(Active("GamePlayHUD") && Active("MapCam"));
		Assert.Equal(GameConstants.GameState.GamePlay, GameConstants.currentGameState);
	}

	[Fact]
	public void J15_PlayerDeathFailsTheLevel ()
	{
		StartPlaying();
		Hud.PlayerDying();
		Wait(0.02f);
		// Death sets time scale to 0.5. The failed panel appears between 1.42 and 1.62 s of Wait
		// time and puts the scale back to 1.
		Assert.Equal(0.5f, Time.timeScale);
		Wait(1.4f);
		Assert.False(Active("LevelFailed"));
		Wait(0.2f);
		Assert.True(Active("LevelFailed"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("FailedMusic", Music);
	}

	[Fact]
	public void J16_LevelCompleteAndRating ()
	{
		GameConstants.currentLevel = 2;
		StartPlaying();
		Hud.LevelComplete();
		// Completing level index 2 stores 3 as the episode-0 unlock.
		Assert.Equal(3, PlayerPrefs.GetInt("unlockedLevel_ep0"));
		Assert.True(Get<Button>("NextLevelBtn").interactable);
		Wait(1.6f);
		Assert.True(Active("LevelCompleted") && Active("RateUs"));
		Assert.Equal("CompletedMusic", Music);
		// Assert.Single proves that the ad request and the completed music are each logged exactly
		// once.
		Assert.Single(Regex.Matches(output.ToString(), "ad asked for: 2"));
		Assert.Single(Regex.Matches(output.ToString(), "plays CompletedMusic"));
		Hud.RateUs();
		Assert.Contains("OpenURL market://details?id=com.example.escapegame", output.ToString());
		Hud.HideRateUs();
		Assert.False(Active("RateUs"));
		GameConstants.currentLevel = 0;
		// Completing index 0 afterwards leaves the unlock at 3, so a lower level never lowers it.
		Hud.LevelComplete();
		Assert.Equal(3, PlayerPrefs.GetInt("unlockedLevel_ep0"));
	}

	[Fact]
	public void J17_Navigation ()
	{
		GameConstants.currentLevel = 4;
		Hud.NextLevel();
		Assert.Equal(5, GameConstants.currentLevel);
		Assert.True(GameConstants.isLevelSelection);
		Hud.Home();
		Assert.Equal("MainMenu", GameConstants.currentScene);
		GameConstants.isLevelSelection = false;
		Hud.LevelSelection();
		Assert.True(GameConstants.isLevelSelection);
		Hud.RestartLevel();
		Hud.Restart();
		// The five navigation calls together log four async loads and one direct load of scene 0.
		Assert.Equal(4, Regex.Matches(output.ToString(), "LoadSceneAsync Loading").Count);
		Assert.Contains("LoadScene 0", output.ToString());
	}

	[Fact]
	public void J18_MapCameraToggles ()
	{
		StartPlaying();
		// Each toggle flips MapCam and swaps the button sprite, and the first toggle also logs a
		// click sound.
		Hud.changeMapCameraStatus();
		Assert.False(Active("MapCam"));
		Assert.Equal("MapCamOff", Get<Image>("ShowCamBtn").sprite.name);
		Assert.Contains("plays ClickSound", output.ToString());
		Hud.changeMapCameraStatus();
		Assert.True(Active("MapCam"));
		Assert.Equal("MapCamOn", Get<Image>("ShowCamBtn").sprite.name);
	}

	[Fact]
	public void J19_EnemyProfileHidesFiveSecondsAfterTheLastCall ()
	{
		StartPlaying();
		// Type 1 selects the prisoner picture, and health and power go to their sliders.
		Hud.showEnemyProfileStatus(40, 100, 20, 1);
		Assert.True(Active("EnemyProfile"));
		Assert.Equal("PrisonerPicture", Get<Image>("EnemyPic").sprite.name);
		Assert.Equal(40, Get<Slider>("EnemyHealth").value);
		Assert.Equal(100, Get<Slider>("EnemyHealth").maxValue);
		Assert.Equal(20, Get<Slider>("EnemyPower").value);
		Wait(3);
		// The second call at 3 s restarts the countdown. The profile is visible 7.9 s after the
		// first call and hidden by 8.1 s, which is five seconds after the last call.
		Hud.showEnemyProfileStatus(40, 100, 20, 1);
		Wait(4.9f);
		Assert.True(Active("EnemyProfile"));
		Wait(0.2f);
		Assert.False(Active("EnemyProfile"));
	}
}
