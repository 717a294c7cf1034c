/*
 * Shared static game state that the scripts read and write: the current GameState, which
 * PlayerController.Died sets to LevelFailed, episode and level indexes, the police kill counter
 * that HealthManager raises, and per-level goal tables. The statics keep their values for the
 * whole process.
 */
using UnityEngine;

public static class GameConstants
{
	public enum GameState
	{
		GamePlay,
		LevelObjective,
		LevelPaused,
		LevelCompleted,
		LevelFailed,
	};

	public static GameState currentGameState = GameState.GamePlay;
	public static int currentexpisode;
	public static int currentLevel;
	public static int unlockedLevel;
	public static bool isLevelSelection;
	public static string currentScene;

	public static int PrisonerSuccessfullyEscaped;
	public static int EnemyPoliceDiedCounter;
	public static int EnemyPrisonerDiedCounter;

	// [episode, level]: one episode of 15 levels.
	public static int[,] NoOfKillRequiredPerLevel = { { 0, 3, 4, 5, 5, 6, 6, 7, 8, 8, 9, 10, 10, 12, 15 } };
	/// <summary>
	/// Each table has one row, episode 0, and 15 columns, levels 0 to 14; column 0 pairs 0 kills
	/// with 2 releases as objectiveTexts[0,0] says, and an index outside those ranges throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static int[,] NoOfReleaseRequiredPerLevel = { { 2, 0, 2, 0, 3, 0, 3, 2, 0, 4, 0, 4, 5, 0, 6 } };
	public static string[,] objectiveTexts = { {
		"Free 2 prisoners.",
		"Kill 3 police officers.",
		"Kill 4 police officers and free 2 prisoners.",
		"Kill 5 police officers.",
		"Kill 5 police officers and free 3 prisoners.",
		"Kill 6 police officers.",
		"Kill 6 police officers and free 3 prisoners.",
		"Kill 7 police officers and free 2 prisoners.",
		"Kill 8 police officers.",
		"Kill 8 police officers and free 4 prisoners.",
		"Kill 9 police officers.",
		"Kill 10 police officers and free 4 prisoners.",
		"Kill 10 police officers and free 5 prisoners.",
		"Kill 12 police officers.",
		"Kill 15 police officers and free 6 prisoners.",
	} };
}
