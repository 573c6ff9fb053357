/*
 * Drives the game inside the test process: the constructor points PlayerPrefs and external storage
 * at a new temporary folder, loads the scene, runs 30 frames and clicks EASY, with the console
 * captured. Tests then call ScoreBoard, the GUI and Social directly; Run collects what they print,
 * and Online sets or clears PLAYGAMES_OFFLINE.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, run in this process on the stand-ins. The game keeps static state,
/// so these share one class: each test builds the scene afresh with new PlayerPrefs and starts a
/// round on EASY; the platform is signed in and answers false unless a test sets it online.
/// </summary>
public class RuleTests {
	/// <summary>
	/// A field initializer, so each test's instance gets its own folder, since xUnit makes a new
	/// instance per test.
	/// </summary>
	string prefs = Path.Combine(Directory.CreateTempSubdirectory("rules").FullName, "prefs");

	public RuleTests() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Path.GetDirectoryName(prefs));
		Online(false);
		// Static, so a value from an earlier test would otherwise carry over.
		ScoreBoard.IsRestart = false;
		Engine.Load(Program.Scene);
		Run(() => {
			Frames(30);
			Engine.Command("click EASY");
			Engine.Frame();
		});
	}

	static void Online(bool online) {
		// Null removes the variable from the process.
		Environment.SetEnvironmentVariable("PLAYGAMES_OFFLINE", online ? null : "1");
	}

	static void Frames(int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	static string Run(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			// Restores the console even when an assertion inside fails; the output is returned
			// only when the action completes.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void EachLevelKeepsItsBestScoreAndEachRoundStartFiresOnNewGame() {
		int newGames = 0, endGames = 0;
		ScoreBoard.OnNewGameAction onNewGame = () => newGames++;
		ScoreBoard.OnEndGameAction onEndGame = () => endGames++;
		ScoreBoard.OnNewGame += onNewGame;
		ScoreBoard.OnEndGame += onEndGame;
		try {
			ScoreBoard.NewGame(Difficulty.Normal);
			ScoreBoard.Score = 3;
			ScoreBoard.EndGame();
			Assert.True(ScoreBoard.GameFinished);
			ScoreBoard.NewGame(Difficulty.Easy);
			// Easy has no best yet, so Normal's 3 does not show.
			Assert.Equal("MAX SCORE: 0", ScoreBoard.MaxScoreString);
			ScoreBoard.Score = 1;
			ScoreBoard.EndGame();
			ScoreBoard.NewGame(Difficulty.Normal);
			Assert.False(ScoreBoard.GameFinished);
			Assert.Equal("Normal SCORE: 0", ScoreBoard.ScoreString);
			ScoreBoard.Score = 2;
			ScoreBoard.EndGame();
			// Normal's later 2 leaves its best at 3, and each level's best is kept under its own
			// key.
			Assert.Equal("MAX SCORE: 3", ScoreBoard.MaxScoreString);
			Assert.Contains("Normal_Score=3", File.ReadAllText(prefs));
			Assert.Contains("Easy_Score=1", File.ReadAllText(prefs));

			ScoreBoard.Start();
			Assert.Equal(3, newGames);
			ScoreBoard.Score = 4;
			ScoreBoard.Restart(Difficulty.Hard);
			Frames(2);
			// Restart and two frames raise the count to 4, while endGames stays at the three
			// EndGame calls, so the restart at score 4 is not counted as an end.
			Assert.Equal(4, newGames);
			Assert.Equal(3, endGames);
			Assert.Equal("Hard SCORE: 0", ScoreBoard.ScoreString);
		} finally {
			ScoreBoard.OnNewGame -= onNewGame;
			ScoreBoard.OnEndGame -= onEndGame;
		}
	}

	static float Gap(BlockScript block) {
		// The distance from the lower face of top to the upper face of bottom, each face at
		// position.y plus or minus half of localScale.y.
		return block.top.position.y - block.top.localScale.y / 2 - (block.bottom.position.y + block.bottom.localScale.y / 2);
	}

	[Fact]
	public void BlocksAreLaidOutAheadWithANarrowerGapOnAHarderLevel() {
		float bird = UnityEngine.Object.FindObjectOfType<PlayerController>().transform.position.x;
		float[] gaps = new[] { Difficulty.Easy, Difficulty.Normal, Difficulty.Hard }.Select(level => {
			ScoreBoard.NewGame(level);
			BlockScript[] blocks = UnityEngine.Object.FindObjectsOfType<BlockScript>();
			// The blocks, in the order they are found, already run left to right.
			Assert.True(blocks.Select(b => b.transform.position.x).SequenceEqual(blocks.Select(b => b.transform.position.x).OrderBy(x => x)));
			// The first block starts more than one unit ahead of the bird's x.
			Assert.True(blocks[0].transform.position.x > bird + 1);
			return Gap(blocks[0]);
		}).ToArray();
		Assert.True(gaps[0] > gaps[1] && gaps[1] > gaps[2]);
	}

	[Fact]
	public void AchievementsUnlockByRuleAndLevelRevealTheirChainAndAreResent() {
		ScoreBoard.NewGame(Difficulty.Hard);
		Online(true);
		ScoreBoard.Score = 10;
		ScoreBoard.EndGame();
		// At 10 on HARD, that achievement is full, the 20 one shows at 0%, the 30 one is hidden
		// and EASY's is absent.
		string shown = Run(Social.ShowAchievementsUI);
		Assert.Contains("ACHIEVEMENT_ID_HARD_10_BLOCKS 100%", shown);
		Assert.Contains("ACHIEVEMENT_ID_HARD_20_BLOCKS 0%", shown);
		Assert.DoesNotContain("ACHIEVEMENT_ID_HARD_30_BLOCKS", shown);
		Assert.DoesNotContain("ACHIEVEMENT_ID_EASY_10_BLOCKS", shown);

		Online(false);
		ScoreBoard.NewGame(Difficulty.Hard);
		ScoreBoard.Score = 20;
		ScoreBoard.EndGame();
		Assert.Contains("hachievement20BlocksHard=100", File.ReadAllText(prefs));
		// Offline, the unlock is stored but not marked sent; the next online NewGame sends it and
		// writes the sent_ entry.
		Assert.DoesNotContain("sent_hachievement20BlocksHard=100", File.ReadAllText(prefs));
		Online(true);
		ScoreBoard.NewGame(Difficulty.Hard);
		Assert.Contains("ACHIEVEMENT_ID_HARD_20_BLOCKS 100%", Run(Social.ShowAchievementsUI));
		Assert.Contains("sent_hachievement20BlocksHard=100", File.ReadAllText(prefs));
		Online(false);
	}

	[Fact]
	public void ABestScoreIsPostedFromTheLevelsThresholdAndLoadedAtTheSceneStart() {
		ScoreBoard.NewGame(Difficulty.Normal);
		Online(true);
		ScoreBoard.Score = 9;
		// A Normal best of 9 is not reported; 12 is, and it becomes RealTopScore after
		// SelectLeaderboard.
		Assert.DoesNotContain("Top Score Reported", Run(ScoreBoard.EndGame));
		Online(false);
		ScoreBoard.NewGame(Difficulty.Normal);
		Online(true);
		ScoreBoard.Score = 12;
		Assert.Contains("Toast: Top Score Reported", Run(ScoreBoard.EndGame));
		ScoreBoard.SelectLeaderboard();
		Assert.Equal(12, GameAchievements.RealTopScore);
		Assert.Contains("Play Games leaderboard LEADERBOARD_ID_NORMAL:\n  LEADERBOARD_ID_NORMAL 12\n", Run(Social.ShowLeaderboardUI));
		Online(false);
	}

	[Fact]
	public void BackOverTheEndOfRoundDialogAsksAndNoBringsItBack() {
		UnityEngine.Object.FindObjectOfType<GUIBehaviour>().ShowEndGame();
		string output = Run(() => {
			Engine.Command("back");
			// Back sets timeScale to 0 under the exit question, and NO sets it back to 1.
			Assert.Equal(0, Time.timeScale);
			Engine.Command("click NO");
			Assert.Equal(1, Time.timeScale);
			Engine.Command("click MENU");
			Engine.Command("click EASY");
			Engine.Frame();
		});
		Game.InOrder(output, "DO YOU REALLY WANT TO EXIT?", "topLabel: DIED!", "topLabel: TAPPY BIRD", "scoreLabel: Easy SCORE: 0");
		Assert.False(GUIBehaviour.InModalMenu);
	}

	[Fact]
	public void TakeScreenshotSavesTheViewWithToastsAndNoShareSheet() {
		GUIBehaviour gui = UnityEngine.Object.FindObjectOfType<GUIBehaviour>();
		string output = Run(() => {
			gui.TakeScreenshot();
			// 100 frames give the screenshot time to be saved.
			Frames(100);
		});
		// Single: exactly one Score_ file is written.
		string file = Directory.GetFiles(gui.GetMediaPath(), "Score_*.jpg").Single();
		Game.InOrder(output, "Ad banner: hidden", "Toast: Saving screenshot.", "Ad banner: shown", "Toast: Screenshot Saved", "Media scan: " + file);
		Assert.DoesNotContain("Share:", output);
	}
}
