/*
 * Checks start-up and menu flow through scripted Game sessions: the sign-in dialog comes before
 * the main menu, exit asks for confirmation both on the menu and mid-round, the sound switch
 * carries over between runs of one Game, and look prints the view as a character grid.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class StartTests {
	const string Menu = "[EASY]\n[NORMAL]\n[HARD]\n[ACHIEVEMENTS]\n[TOP SCORES]\n[EXIT]";

	[Fact]
	public void StartShowsTheSignInDialogThenTheMainMenu() {
		string output = new Game().Play("wait 1");
		Game.InOrder(output, "[soundOnButton]\ntopLabel: GOOGLE PLAY SERVICES\nmiddleLabel: Opening Play Services by Google\nmiddleLabel: Please sign in",
			"[soundOnButton]\ntopLabel: TAPPY BIRD\n" + Menu);
	}

	[Fact]
	public void ExitAsksOnTheMenuAndInARoundAndQuitsSignedOut() {
		Game game = new Game();
		// The trailing bogus command must get no Unknown command reply, showing that input is no
		// longer handled once YES quits.
		string output = game.Play("wait 1; back; click NO; wait 0.1; back; click YES; wait 1; bogus");
		Game.InOrder(output, Menu, "topLabel: EXIT\nmiddleLabel: DO YOU REALLY WANT TO EXIT?\n[NO]\n[YES]", Menu, "[YES]", "Play Games: signed out");
		Assert.DoesNotContain("Unknown command", output);
		Assert.Equal(0, game.ExitCode);

		// The same Game is reused; the EXIT menu button quits directly with code 0 and signs out.
		output = game.Play("wait 1; click EXIT; wait 1; bogus");
		Assert.Contains("Play Games: signed out", output);
		Assert.DoesNotContain("Unknown command", output);
		Assert.Equal(0, game.ExitCode);

		// Answering NO mid-round resumes the same round, which still ends in DIED! with score 0.
		output = game.Play("wait 1; click EASY; wait 0.1; back; click NO; wait 1.5");
		Game.InOrder(output, "scoreLabel: Easy SCORE: 0", "DO YOU REALLY WANT TO EXIT?", "scoreLabel: Easy SCORE: 0", "topLabel: DIED!");
	}

	[Fact]
	public void TheSoundSwitchSilencesFlapsAndHitsAndIsKeptForTheNextRun() {
		Game game = new Game();
		// The click sound plays before the switch flips, so it is heard while sound is still on.
		string output = game.Play("wait 1; click soundOnButton; click EASY; tap; wait 1.5");
		Game.InOrder(output, "[soundOnButton]", "Sound: click\n--- screen ---\n[soundOffButton]", "topLabel: DIED!");
		Assert.DoesNotContain("Sound: flap", output);
		Assert.DoesNotContain("Sound: hit", output);

		// On the second run the menu opens with soundOffButton, so the setting survived, and
		// turning it back on stores EnableSound=1.
		output = game.Play("wait 1; click soundOffButton; click EASY; tap");
		Game.InOrder(output, "[soundOffButton]\ntopLabel: TAPPY BIRD", "Sound: click", "[soundOnButton]", "Sound: flap");
		Assert.Contains("EnableSound=1", game.Prefs);
	}

	[Fact]
	public void LookPrintsTheViewAndOtherLinesAreAnswered() {
		string output = new Game().Play("wait 1; look; hello; click EASY; wait 0.1");
		string[] view = Game.Views(output).Single();
		// Every view row is exactly 24 characters drawn from '.', 'G' and 'B'.
		Assert.All(view, row => Assert.Matches("^[.GB]{24}$", row));
		Assert.Equal(new[] { 36, 37, 38, 39 }, Game.Rows(view, 'G'));
		Assert.Equal(new[] { 19, 20 }, Game.Rows(view, 'B'));
		Game.InOrder(output, "Unknown command \"hello\"", "scoreLabel: Easy SCORE: 0");
	}
}
