/*
 * Gives each test a freshly built level scene with the shared static game state reset. It adds
 * short helpers to look up objects and components by name, advance time, invoke engine callbacks
 * by reflection and compare positions.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a fresh copy of the example's level scene through the engine stand-in's loop.
public abstract class SceneTest
{
	/// <summary>
	/// Collects console writes so tests can search the log with Contains and Regex.
	/// </summary>
	protected readonly StringWriter output = new StringWriter();

	protected SceneTest ()
	{
		// Reset runs before the statics are zeroed and the scene is built. Tests run one at a time
		// because these statics and the console are shared.
		Engine.Reset();
		GameConstants.currentGameState = GameConstants.GameState.GamePlay;
		GameConstants.currentexpisode = GameConstants.currentLevel = GameConstants.unlockedLevel = 0;
		GameConstants.isLevelSelection = false;
		GameConstants.currentScene = null;
		GameConstants.PrisonerSuccessfullyEscaped = GameConstants.EnemyPoliceDiedCounter = GameConstants.EnemyPrisonerDiedCounter = 0;
		Hint_Populate_Data.enableHints = false;
		LevelScene.Build();
		// The console is redirected last, so text written during Build is not captured.
		Console.SetOut(output);
	}

	protected static GameObject Find (string name) { return LevelScene.Find(name); }
	protected static T Get<T> (string name) { return Find(name).GetComponent<T>(); }
	/// <summary>
	/// Uses activeInHierarchy, so a child of an inactive parent counts as inactive. A destroyed or
	/// unknown name throws here.
	/// </summary>
	protected static bool Active (string name) { return Find(name).activeInHierarchy; }
	protected static HUD Hud { get { return Get<HUD>("HUD"); } }
	protected static string Music { get { return Get<SoundManager>("SoundManager").musicSource.clip.name; } }
	protected static void Wait (float seconds) { Engine.Run(seconds); }

	// Calls a trigger, collision or other private method as the engine would.
	protected static void Call (object target, string method, params object[] args)
	{
		// GetMethod returns null when no instance method has that name, and the call then throws.
		// An overloaded name throws AmbiguousMatchException.
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
	}

	protected static void AssertAt (Vector3 expected, Vector3 actual)
	{
		// Two positions count as equal when they are less than 0.01 units apart.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
	}

	protected void StartPlaying ()
	{
		// Lets the scene start for 0.1 s, then dismisses the objective so the state is GamePlay.
		Wait(0.1f);
		Hud.HideLevelObjective();
	}
}
