/*
 * Stand-in for the ad banner, an ad service that is not rebuilt here: prints each change.
 */
using System;

public class AdBanner {
	bool shown;

	public void Show(bool show) {
		if (shown != show)
			Console.WriteLine(show ? "Ad banner: shown" : "Ad banner: hidden");
		shown = show;
	}
}
