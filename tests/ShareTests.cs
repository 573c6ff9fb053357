/*
 * Runs scripted Game sessions to check sharing: SHARE saves one Score_*.jpg, hides and reshows the
 * ad banner, scans the file and shares it once, and storage that cannot be written still lets a
 * later click start again.
 */
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

public class ShareTests {
	[Fact]
	public void ShareSavesTheViewAsAnUprightJpegAndShowsTheShareSheetOnce() {
		Game game = new Game();
		string output = game.Play("wait 1; click EASY; wait 1.5; click SHARE; click SHARE; wait 2");
		string file = Directory.GetFiles(Path.Combine(game.Dir, "TappyBird Classic", "TappyBird Screenshots"), "Score_*.jpg").Single();
		Game.InOrder(output, "[SHARE]", "Ad banner: hidden", "Toast: Starting share selection.\nPlease wait.", "Ad banner: shown",
			"Media scan: " + file, "Share: " + file + " (image/jpeg)\n  subject: My 'Tappy Bird Classic' Score \n  text: I had Score: 0 on the Easy. My maximum is 0.");
		// The second SHARE click comes before the first share finishes, yet only one Share line
		// may appear.
		Assert.Single(output.Split('\n'), l => l.StartsWith("Share: "));
		using (var image = Image.Load<Rgb24>(file)) {
			Assert.Equal(480, image.Width);
			Assert.Equal(800, image.Height);
			// ImageSharp indexes as [x, y], so these sample near the top and bottom; the disjoint
			// ranges require a bluer top, which a flipped save would fail.
			Assert.InRange(image[10, 10].B, 180, 230);
			Assert.InRange(image[10, 790].B, 120, 170);
		}
	}

	[Fact]
	public void AFailedSaveLetsALaterShareTryAgain() {
		Game game = new Game();
		// An empty regular file, passed below as EXTERNAL_STORAGE, gives the save a path that is
		// not a directory.
		File.WriteAllText(Path.Combine(game.Dir, "file"), "");
		string output = game.Play("wait 1; click EASY; wait 1.5; click SHARE; wait 1; click SHARE; wait 1", "EXTERNAL_STORAGE=" + Path.Combine(game.Dir, "file"));
		// Counting each toast line shows that both clicks began a share.
		Assert.Equal(2, output.Split('\n').Count(l => l == "Toast: Starting share selection."));
		Assert.DoesNotContain("Share: ", output);
	}

	[Fact]
	public void ThePluginTestScreenShowsTheNumberFromThePhonesJavaClass() {
		string output = new Game().Play("wait 0.1", "", "plugintest");
		Assert.Equal("--- screen ---\nlabel: 42\n", output);
	}
}
