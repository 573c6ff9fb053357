/*
 * Stand-in for the Android phone: toasts, the external storage folder (EXTERNAL_STORAGE, by
 * default a folder in the temp folder), the media scanner and the share sheet print what they
 * are given; and the Java class that PluginTest.cs loads.
 */
using System;
using System.IO;

namespace Android {
	public class Activity {
		public const int ToastLong = 1;
	}

	public static class CurrentActivity {
		public static void ShowToast(string text, int duration = 0) {
			Console.WriteLine("Toast: " + text);
		}
	}

	public class MediaPlugin {
		public string GetExternalStorageDirectory() {
			return Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") ?? Path.Combine(Path.GetTempPath(), "external-storage");
		}

		public void ScanMediaFile(string file) {
			Console.WriteLine("Media scan: " + file);
		}

		public void ShareFile(string file, string type, string subject, string text) {
			Console.WriteLine("Share: " + file + " (" + type + ")\n  subject: " + subject + "\n  text: " + text);
		}
	}
}

namespace ru.dorrilin.play.TappyBird {
	public static class PluginTest {
		public static int getNumber() {
			return 42;
		}
	}
}
