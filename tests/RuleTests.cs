/*
 * Checks the branches the jobs rest on, one input at a time. These are the level index and
 * enemies-left count that pick the weapon UI on leaving the car, kill-counter visibility, the
 * last-level and rate-us rules, a one-waypoint guard, missile retargeting when enemies die in
 * flight, and health reaching zero. Each test moves one value away from a job's starting state and
 * asserts the branch taken.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : SceneTest
{
	// Leaves the car at the level, with that many enemies left, with the weapon UI off beforehand.
	static void LeaveCar (int level, int enemiesLeft)
	{
		var handler = Get<Gameplay_Script_Handler>("Gameplay_Script");
		handler.selectedLevel_Prefs = level;
		// TotalEnemies is indexed from zero while level is one-based, so level must be at least 1.
		handler.TotalEnemies[level - 1] = enemiesLeft;
		// The weapon UI is switched off first, so any panel asserted active must have been turned
		// on by the conversion.
		handler.FiringControls.SetActive(false);
		handler.weaponsStuff.SetActive(false);
		Wait(0.1f);
		// The true argument takes the car-to-robot direction, the opposite of J01's false. 2.3 s
		// covers the conversion as timed in J02.
		Get<RobotTransformController>("Gameplay_Script").convertToTransform(true);
		Wait(2.3f);
	}

	[Fact]
	public void LeavingTheCarAtLevelFiveTurnsFiringOnButWeaponsOff ()
	{
		LeaveCar(5, 3);
		Assert.True(Active("FiringControls"));
		Assert.False(Active("WeaponsStuff") || Active("MiniGunButton"));
		Assert.True(Active("MiniGun"));
	}

	[Fact]
	public void LeavingTheCarAtLevelSixHidesTheGuns ()
	{
		LeaveCar(6, 2);
		Assert.False(Active("FiringControls") || Active("WeaponsStuff") || Active("MiniGun") || Active("LaserGun"));
	}

	[Fact]
	public void LeavingTheCarWithTooFewEnemiesOrNoTutorialChangesNothing ()
	{
		// Level 4 with 3 left, and no Tutorial_Done set, skips every change J02 expects: the
		// buttons stay, the car stays kinematic and the intro animator keeps running.
		LeaveCar(4, 3);
		Assert.False(Active("FiringControls") || Active("WeaponsStuff"));
		Assert.True(Active("MiniGunButton") && Active("LaserButton"));
		Assert.True(Get<Rigidbody>("Car").isKinematic);
		Assert.True(Get<Animator>("IntroRoboButton").enabled);
	}

	[Fact]
	public void EnteringTheCarBelowLevelThreeKeepsTheWeaponUI ()
	{
		Get<Gameplay_Script_Handler>("Gameplay_Script").selectedLevel_Prefs = 2;
		Wait(0.1f);
		Get<RobotTransformController>("Gameplay_Script").convertToTransform(false);
		Assert.True(Active("FiringControls") && Active("FireRocket") && Active("WeaponsStuff"));
	}

	[Fact]
	public void HudHidesTheKillCounterOfALevelThatNeedsNoKills ()
	{
		GameConstants.currentLevel = 0;
		Wait(0.1f);
		Assert.False(Find("KillCounterBg").activeSelf);
		Assert.True(Find("ReleaseCounterBg").activeSelf);
	}

	[Fact]
	public void CompletingTheLastLevelDisablesNextAndUnlocksNothing ()
	{
		GameConstants.currentLevel = 14;
		StartPlaying();
		Hud.LevelComplete();
		Assert.False(Get<Button>("NextLevelBtn").interactable);
		// GetInt falls back to -1 only when the key was never written, so completing index 14
		// stores no unlock.
		Assert.Equal(-1, PlayerPrefs.GetInt("unlockedLevel_ep0", -1));
	}

	[Theory]
	[InlineData(1, 0)]
	[InlineData(2, 1)]
	public void RateUsIsAskedOnlyOnceAndOnlyAfterLevelIndexTwo (int level, int alreadyAsked)
	{
		// Case (1, 0) is below the level threshold, and case (2, 1) meets it but has already been
		// asked. J16, at index 2 with no flag, does show the prompt.
		PlayerPrefs.SetInt("RateUS", alreadyAsked);
		GameConstants.currentLevel = level;
		StartPlaying();
		Hud.LevelComplete();
		Wait(1.6f);
		Assert.True(Active("LevelCompleted"));
		Assert.False(Active("RateUs"));
	}

	[Fact]
	public void GuardWithOneWaypointIdles ()
	{
		// With a single waypoint the guard stays idle and not patrolling at the origin after 2 s.
		Get<CutsceneHandler>("Guard").patrolWayPoints = new[] { Find("WayPoint1").transform };
		Wait(2);
		Assert.False(Get<CutsceneHandler>("Guard").isPatrolling);
		Assert.Equal("Idle", Get<Animation>("Guard").playing);
		AssertAt(Vector3.zero, Find("Guard").transform.position);
	}

	[Fact]
	public void MissileWithNoEnemyFliesToThePlayersFourthChild ()
	{
		// With both enemies inactive, the missile ends on RocketTarget within 1.7 s.
		Find("Enemy1").SetActive(false);
		Find("Enemy2").SetActive(false);
		Find("Rocket").SetActive(true);
		Wait(1.7f);
		AssertAt(Find("RocketTarget").transform.position, Find("Rocket").transform.position);
	}

	[Fact]
	public void MissileTurnsToAnotherEnemyWhenTheFirstDiesInFlight ()
	{
		Wait(0.1f);
		Find("Rocket").SetActive(true);
		Wait(0.1f);
		// Killing Enemy1 0.1 s into the flight lights Marker2, and the missile ends on Enemy2.
		Get<HealthManager>("Enemy1").applyDamage(300);
		Wait(1.6f);
		Assert.True(Active("Marker2"));
		AssertAt(Find("Enemy2").transform.position, Find("Rocket").transform.position);
	}

	[Fact]
	public void MissileOutlivesTheEnemiesThatDieInFlight ()
	{
		Wait(0.1f);
		Find("Rocket").SetActive(true);
		Wait(0.1f);
		Get<HealthManager>("Enemy2").applyDamage(500);
		// Enemy1, the target, is destroyed in the last frame before the rocket turns.
		Wait(0.38f);
		Get<HealthManager>("Enemy1").applyDamage(300);
		Wait(1.2f);
		AssertAt(Find("RocketTarget").transform.position, Find("Rocket").transform.position);
		// Hitting a non-enemy still destroys the rocket and spawns an explosion. The output check
		// shows no destroyed enemy was accessed.
		Call(Get<HomingMissile_Launcher>("Rocket"), "OnCollisionEnter", new Collision { gameObject = Find("Car") });
		Wait(0.02f);
		Assert.Null(Find("Rocket"));
		Assert.True(Active("Explosion(Clone)"));
		Assert.DoesNotContain("MissingReferenceException", output.ToString());
	}

	[Fact]
	public void MissileDamageLeavesAStrongerEnemyStanding ()
	{
		Wait(0.1f);
		Find("Rocket").SetActive(true);
		Call(Get<HomingMissile_Launcher>("Rocket"), "OnCollisionEnter", new Collision { gameObject = Find("Enemy2") });
		Wait(0.02f);
		// One missile hit leaves Enemy2 at 200 health, and no death is counted.
		Assert.Equal(200, Get<HealthManager>("Enemy2").health);
		Assert.Equal(0, GameConstants.EnemyPoliceDiedCounter);
	}

	[Fact]
	public void DeathAtZeroHealthFailsTheLevel ()
	{
		StartPlaying();
		Get<PlayerController>("Player").currentHealth = 10;
		// At 10 health one hit reaches exactly 0 and sets LevelFailed at once. The panel follows
		// within 1.6 s.
		Hud.PlayerGotHit();
		Assert.Equal(0, Get<PlayerController>("Player").currentHealth);
		Assert.Equal(GameConstants.GameState.LevelFailed, GameConstants.currentGameState);
		Wait(1.6f);
		Assert.True(Active("LevelFailed"));
	}

	[Fact]
	public void HudFollowsAPlayerHandedIn ()
	{
		// After the rename, the transform handed to setPlayerController is what the health slider
		// must follow.
		Find("Player").name = "Robot";
		StartPlaying();
		Hud.setPlayerController(Find("Robot").transform);
		Get<PlayerController>("Robot").currentHealth = 70;
		Wait(0.1f);
		Assert.Equal(70, Get<Slider>("PlayerHealth").value);
	}
}
