/*
 * Plays whole rounds in separate processes through Game and reads the printed labels, sounds and
 * text views, where letters show where things stand. HoverRun is a class fixture that xUnit builds
 * once, so its two runs play once and its three tests check the same output.
 */
using System.Linq;
using Xunit;

public class RoundTests {
	[Fact]
	public void ANewRoundShowsTheScoreAndTheHelpHintFollowsTheCameraThenGoes() {
		// Views: 0 before a level is chosen, 1 just after NORMAL, 2 after three taps, 3 after
		// fifteen more.
		string output = new Game().Play("wait 1; look; click NORMAL; look; wait 0.16; " + Game.Hover(2) + "tap; wait 0.38; look; " + Game.Hover(14) + "tap; wait 0.38; look");
		Assert.Contains("shadowLabel: Normal SCORE: 0\nscoreLabel: Normal SCORE: 0", output);
		string[][] views = Game.Views(output);
		Assert.Empty(Game.Columns(views[0], 'b'));
		Assert.NotEmpty(Game.Columns(views[1], 'b'));
		Assert.Equal(Game.Columns(views[1], 'b'), Game.Columns(views[2], 'b'));
		Assert.Empty(Game.Columns(views[1], 'P'));
		Assert.NotEmpty(Game.Columns(views[2], 'P'));
		Assert.Empty(Game.Columns(views[3], 'b'));
	}

	[Fact]
	public void ATapLiftsTheBirdWithAlternatingFlapsUntilYFourPointNine() {
		string taps = string.Concat(Enumerable.Repeat("tap; ", 20));
		// View 0 is just after EASY and view 1 comes 0.3 s after one tap; then 20 taps follow with
		// no wait between them.
		string output = new Game().Play("wait 1; click EASY; look; tap; wait 0.3; look; " + taps);
		string[][] views = Game.Views(output);
		// Rows count from the top, so every B row in view 1 lying above every row in view 0 means
		// the B rose.
		Assert.True(Game.Rows(views[1], 'B').Max() < Game.Rows(views[0], 'B').Min());
		Assert.Equal(Game.Columns(views[0], 'B'), Game.Columns(views[1], 'B'));
		string[] flaps = output.Split('\n').Where(l => l.StartsWith("Sound: flap")).ToArray();
		// There are 21 taps in all, yet only 3 to 20 flap sounds are required, so not every tap
		// has to flap.
		Assert.InRange(flaps.Length, 3, 20);
		for (int i = 0; i < flaps.Length; i++)
			Assert.Equal(i % 2 == 0 ? "Sound: flap2" : "Sound: flap1", flaps[i]);
	}

	[Fact]
	public void ACrashPlaysAHitAndTheEffectAndEndsTheRound() {
		// View 0 comes 1 s into the round, view 1 at 2.2 s.
		string output = new Game().Play("wait 1; click EASY; wait 1; look; wait 1.2; look");
		Game.InOrder(output, "scoreLabel: Easy SCORE: 0", "Sound: hit",
			"topLabel: DIED!\nlabel: DIFFICULTY: Easy\nlabel: SCORE: 0\nlabel: MAX SCORE: 0\n[TOP SCORES]\n[SHARE]\n[MENU]\n[Start Again!]");
		string[][] views = Game.Views(output);
		Assert.NotEmpty(Game.Columns(views[0], 'p'));
		Assert.Empty(Game.Columns(views[1], 'p'));
	}

	[Fact]
	public void MenuThenALevelStartsANewRoundAtThatLevel() {
		string output = new Game().Play("wait 1; click EASY; wait 1.5; click MENU; click HARD; wait 0.1");
		Game.InOrder(output, "topLabel: DIED!", "topLabel: TAPPY BIRD", "scoreLabel: Hard SCORE: 0");
	}
}

/// <summary>
/// One long round on HARD, hovering through five blocks, then a crash, TOP SCORES, a restart, a
/// second crash and TOP SCORES again; then a second run on the same PlayerPrefs.
/// </summary>
public class HoverRun {
	public readonly Game Game = new Game();
	public readonly string Output, NextRun;

	public HoverRun() {
		// 30 taps, each followed by 0.38 s and a view; each 1.5 s wait comes before a TOP SCORES
		// click.
		Output = Game.Play("wait 1; click HARD; wait 0.18; " + string.Concat(Enumerable.Repeat("tap; wait 0.38; look; ", 30)) + "wait 1.5; click TOP SCORES; click Start Again!; wait 1.5; click TOP SCORES");
		// The same Game, so this second process reads the same prefs file.
		NextRun = Game.Play("wait 1; click HARD; wait 1.5");
	}
}

public class HoverRunTests : IClassFixture<HoverRun> {
	HoverRun run;

	public HoverRunTests(HoverRun run) { this.run = run; }

	[Fact]
	public void EachBlockPassedScoresOnceAndBlocksAndGroundComeAgainAhead() {
		Game.InOrder(run.Output, "scoreLabel: Hard SCORE: 0", "scoreLabel: Hard SCORE: 1", "scoreLabel: Hard SCORE: 2",
			"scoreLabel: Hard SCORE: 3", "scoreLabel: Hard SCORE: 4", "scoreLabel: Hard SCORE: 5\n", "label: SCORE: 5");
		Assert.Single(run.Output.Split('\n'), l => l == "scoreLabel: Hard SCORE: 5");
		// Row 39 is the last of the 40 rows that Views keeps from each view.
		Assert.All(Game.Views(run.Output), view => Assert.DoesNotContain('.', view[39]));
	}

	[Fact]
	public void StartAgainBuildsTheSceneAgainAtScoreZeroAndTheBestIsKept() {
		Game.InOrder(run.Output, "label: MAX SCORE: 5", "[Start Again!]", "scoreLabel: Hard SCORE: 0", "label: SCORE: 0\nlabel: MAX SCORE: 5");
		// The best of 5 survives into the second process through the shared prefs.
		Game.InOrder(run.NextRun, "label: DIFFICULTY: Hard\nlabel: SCORE: 0\nlabel: MAX SCORE: 5");
	}

	[Fact]
	public void ABestAtTheThresholdIsReportedAndTheLevelsBoardIsShown() {
		Game.InOrder(run.Output, "scoreLabel: Hard SCORE: 5\n", "Toast: Top Score Reported", "Play Games leaderboard (all):\n  LEADERBOARD_ID_HARD 5",
			"Play Games leaderboard LEADERBOARD_ID_HARD:\n  LEADERBOARD_ID_HARD 5");
		// The toast appears once in the whole run, though the round ends twice.
		Assert.Single(run.Output.Split('\n'), l => l == "Toast: Top Score Reported");
	}
}
