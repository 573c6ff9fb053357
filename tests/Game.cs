using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Plays the built example in its own process, as a user would: typed lines (separated here by
/// ';'), with PlayerPrefs and the external storage in a fresh temporary folder.
/// </summary>
public class Game {
	public readonly string Dir = Directory.CreateTempSubdirectory("game").FullName;
	public int ExitCode;

	public string Play(string lines, string setting = "", string args = "") {
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + args) {
			RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment.Remove("PLAYGAMES_SIGNIN");
		start.Environment.Remove("PLAYGAMES_OFFLINE");
		start.Environment["PLAYERPREFS_FILE"] = Path.Combine(Dir, "prefs");
		start.Environment["EXTERNAL_STORAGE"] = Dir;
		if (setting != "")
			start.Environment[setting.Split('=')[0]] = setting.Split('=')[1];
		using (Process p = Process.Start(start)) {
			p.StandardInput.Write(string.Join("\n", lines.Split(';').Select(l => l.Trim())) + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			ExitCode = p.ExitCode;
			return output;
		}
	}

	public string Prefs { get { return File.ReadAllText(Path.Combine(Dir, "prefs")); } }

	/// <summary>
	/// Holds the bird level through the gaps, after 9 frames of falling from rest: the example's
	/// flyForce makes up for the gravity of a tap's frame and the 20 after it.
	/// </summary>
	public static string Hover(int taps) {
		return string.Concat(Enumerable.Repeat("tap; wait 0.4; ", taps));
	}

	/// <summary>
	/// Each printed view, as its rows from the top.
	/// </summary>
	public static string[][] Views(string output) {
		string[] lines = output.Split('\n');
		return lines.Select((l, i) => l == "--- view ---" ? lines.Skip(i + 1).Take(40).ToArray() : null).Where(v => v != null).ToArray();
	}

	/// <summary>
	/// The rows and columns where a letter stands in a view.
	/// </summary>
	public static int[] Rows(string[] view, char c) {
		return Enumerable.Range(0, view.Length).Where(r => view[r].Contains(c)).ToArray();
	}

	public static int[] Columns(string[] view, char c) {
		return Enumerable.Range(0, 24).Where(x => view.Any(row => row[x] == c)).ToArray();
	}

	/// <summary>
	/// Asserts that the texts are printed in this order.
	/// </summary>
	public static void InOrder(string output, params string[] texts) {
		int at = 0;
		foreach (string text in texts) {
			int found = output.IndexOf(text, at, StringComparison.Ordinal);
			Xunit.Assert.True(found >= 0, "\"" + text + "\" not printed after position " + at + " in:\n" + output);
			at = found + text.Length;
		}
	}
}
