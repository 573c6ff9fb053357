/*
 * Tracks one round's score and each level's best score as static state, keeps the display strings
 * in step with them, and fires events when a round starts and ends. Every round start (NewGame,
 * Restart, Start) goes through InitGame, which resets the score and resends unconfirmed
 * achievement reports. EndGame saves a new best score, posts it if it is high enough and checks
 * achievements. The static constructor registers leaderboards and achievements with
 * GameAchievements before any of this runs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ScoreBoard
{
	public delegate void OnEndGameAction();
	public static event OnEndGameAction OnEndGame;

	public delegate void OnNewGameAction();
	public static event OnNewGameAction OnNewGame;

	static bool gameFinished;

	static int score;
	/// <summary>
	/// -1 means the current level's best score has not been loaded from PlayerPrefs yet.
	/// </summary>
	static int maxScore = -1;
	static string scoreString;
	static string maxScoreString;

	static Difficulty difficulty;

	public static bool IsRestart;

	static GameAchievement[] achievements;

	public static void SelectLeaderboard() {
		GameAchievements.SelectLeaderboard (Difficulty);
	}

	public static Difficulty Difficulty {
		get {
			return difficulty;
		}
		// Clearing maxScore makes the next MaxScore read load the new level's saved best, e.g. key
		// "Hard_Score".
		private set {
			difficulty = value;
			maxScore = -1;
			scoreString = Difficulty + " SCORE: " + score;
		}
	}

	public static int Score {
		get {
			return score;
		}
		set {
			score = value;
			scoreString = Difficulty + " SCORE: " + score;
		}
	}

	public static int MaxScore {
		get {
			if(maxScore == -1) {
				// PlayerPrefs.GetInt gives 0 for a missing key; going through the setter also
				// writes the value back and refreshes maxScoreString.
				MaxScore = PlayerPrefs.GetInt(Difficulty + "_Score");
			}
			return maxScore;
		}
		private set {
			maxScore = value;
			PlayerPrefs.SetInt(Difficulty + "_Score", maxScore);
			maxScoreString = "MAX SCORE: " + maxScore;
		}
	}

	public static string ScoreString {
		get {
			return scoreString;
		}
	}

	public static string MaxScoreString {
		get {
			if (maxScore == -1) {
				maxScoreString = "MAX SCORE: " + MaxScore;
			}
			return maxScoreString;
		}
	}

	public static bool GameFinished {
		get {
			return gameFinished;
		}
	}

	/// <summary>
	/// Runs once, before ScoreBoard is first used; Reset keeps a second registration from
	/// duplicating entries.
	/// </summary>
	static ScoreBoard() {
		GameAchievements.Reset ();
		
		// The number is the lowest best score that gets posted to that level's leaderboard.
		GameAchievements.AddTopScore (Difficulty.Easy, "LEADERBOARD_ID_EASY", 15);
		GameAchievements.AddTopScore (Difficulty.Normal, "LEADERBOARD_ID_NORMAL", 10);
		GameAchievements.AddTopScore (Difficulty.Hard, "LEADERBOARD_ID_HARD", 5);
		
		GameAchievements.Add ("achievementFirstBlood", "ACHIEVEMENT_ID_FIRST_BLOOD", delegate() { return score == 0; });
		GameAchievements.Add ("achievementCrossingTheRubicon", "ACHIEVEMENT_ID_CROSSING_THE_RUBICON", delegate() { return score >= 1; });
		
		// easy
		GameAchievements.Add("eachievement30BlocksMaster", "ACHIEVEMENT_ID_EASY_30_BLOCKS", 
		                     delegate() { return score >= 30 ;}, Difficulty.Easy);
		// A chained achievement names its next one, which FindByTitle must already find, so the
		// 30-block entry is added before the 20, and the 20 before the 10.
		GameAchievements.Add("eachievement20Blocks", "ACHIEVEMENT_ID_EASY_20_BLOCKS", 
		                     delegate() { return score >= 20 ;}, Difficulty.Easy, "eachievement30BlocksMaster");
		GameAchievements.Add("eachievement10Blocks", "ACHIEVEMENT_ID_EASY_10_BLOCKS", 
		                     delegate() { return score >= 10 ;}, Difficulty.Easy, "eachievement20Blocks");
		
		// normal
		GameAchievements.Add("nachievement30BlocksMaster", "ACHIEVEMENT_ID_NORMAL_30_BLOCKS", 
		                     delegate() { return score >= 30 ;}, Difficulty.Normal);
		GameAchievements.Add("nachievement20Blocks", "ACHIEVEMENT_ID_NORMAL_20_BLOCKS", 
		                     delegate() { return score >= 20 ;}, Difficulty.Normal, "nachievement30BlocksMaster");
		GameAchievements.Add("nachievement10Blocks", "ACHIEVEMENT_ID_NORMAL_10_BLOCKS", 
		                     delegate() { return score >= 10 ;}, Difficulty.Normal, "nachievement20Blocks");
		
		// hard
		GameAchievements.Add("hachievement30BlocksMaster", "ACHIEVEMENT_ID_HARD_30_BLOCKS", 
		                     delegate() { return score >= 30 ;}, Difficulty.Hard);
		GameAchievements.Add("hachievement20Blocks", "ACHIEVEMENT_ID_HARD_20_BLOCKS", 
		                     delegate() { return score >= 20 ;}, Difficulty.Hard, "hachievement30BlocksMaster");
		GameAchievements.Add("hachievement10Blocks", "ACHIEVEMENT_ID_HARD_10_BLOCKS", 
		                     delegate() { return score >= 10 ;}, Difficulty.Hard, "hachievement20Blocks");
	}

	public static void Start() {
		// Acts only when IsRestart is set, as Restart leaves it before reloading the scene, so the
		// reloaded round is reset again and OnNewGame fires.
		if(IsRestart) {
			InitGame (Difficulty, true);

			if(OnNewGame != null) {
				OnNewGame();
			}
		}
	}

	public static void NewGame(Difficulty difficulty) {
		InitGame (difficulty, false);

		if(OnNewGame != null) {
			OnNewGame();
		}
	}

	private static void InitGame(Difficulty difficulty, bool isRestart) {
		// Seeds Unity's random generator from the elapsed game time, rounded to whole seconds.
		Random.seed = Mathf.RoundToInt (Time.time);
		// Score is set before Difficulty because the Difficulty setter rebuilds scoreString from
		// score.
		Score = 0;
		gameFinished = false;
		Difficulty = difficulty;
		IsRestart = isRestart;
		BlockScript.Init ();

		// Each round start retries achievement reports that were never confirmed.
		GameAchievements.CheckAllSended ();
	}

	public static void EndGame() {
		gameFinished = true;
		UpdateMax ();
		GameAchievements.CheckMeetingConditions ();

		if(OnEndGame != null) {
			OnEndGame();
		}
	}

	public static void Restart(Difficulty difficulty) {
		InitGame (difficulty, true);
		// Reloads the current scene; Start then sees IsRestart and reinitialises the round.
		Application.LoadLevel (Application.loadedLevel);
	}


	public static void Restart() {
		Restart (Difficulty);
	}

	public static void Increment() {
		Score++;
	}

	public static void UpdateMax() {
		// Example on Normal (threshold 10): a new best of 8 is saved locally but not posted; 12 is
		// posted if the player is signed in.
		if(MaxScore < Score) {
			MaxScore = Score;

			// upload to platform
			if(MaxScore < GameAchievements.MinTopScore)
				return;
			
			if (!Social.localUser.authenticated)
				return;

			GameAchievements.ReportMaxScore(MaxScore);
		}
	}

}
