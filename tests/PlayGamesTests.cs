/*
 * Plays the example with sign-in refused or the platform offline, and checks that unlocks stay in
 * PlayerPrefs while nothing reaches the platform, then that an offline unlock is sent in a later
 * run.
 */
using Xunit;

public class PlayGamesTests {
	[Fact]
	public void ARefusedSignInToastsThenPlaysWithNothingReportedButUnlocksKept() {
		Game game = new Game();
		string output = game.Play("wait 1; click EASY; wait 1.5; click MENU; click ACHIEVEMENTS", "PLAYGAMES_SIGNIN=refuse");
		Game.InOrder(output, "Please sign in\n", "Toast: Please sign in to the Google Play Services", "topLabel: TAPPY BIRD",
			"topLabel: DIED!", "Play Games achievements:\n");
		Assert.DoesNotContain("ACHIEVEMENT_ID", output);
		Assert.Contains("achievementFirstBlood=100", game.Prefs);
	}

	[Fact]
	public void AnAchievementThatFailedOfflineIsSentAtALaterRoundStart() {
		Game game = new Game();
		string output = game.Play("wait 1; click EASY; wait 1.5; click MENU; click ACHIEVEMENTS", "PLAYGAMES_OFFLINE=1");
		Game.InOrder(output, "topLabel: DIED!", "Play Games achievements:\n");
		Assert.DoesNotContain("ACHIEVEMENT_ID", output);
		Assert.Contains("achievementFirstBlood=100", game.Prefs);
		// The sent_ entry appears only once a later report gets through, as the second run shows.
		Assert.DoesNotContain("sent_achievementFirstBlood", game.Prefs);

		// The same Game, so the same prefs file, now without the offline setting.
		output = game.Play("wait 1; click ACHIEVEMENTS; click EASY; wait 1.5; click MENU; click ACHIEVEMENTS");
		Game.InOrder(output, "Play Games achievements:\n--- screen ---", "topLabel: DIED!", "ACHIEVEMENT_ID_FIRST_BLOOD 100%");
		Assert.Contains("sent_achievementFirstBlood=100", game.Prefs);
	}
}
