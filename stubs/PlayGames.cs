/*
 * Stand-in for Google Play Games, a sign-in service that is not rebuilt here: sign-in answers
 * half a second on, yes, or no where PLAYGAMES_SIGNIN=refuse; the platform keeps in memory what
 * it is sent, answering false while PLAYGAMES_OFFLINE=1. Its screens are printed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		class Score : IScore {
			public long value { get; set; }
		}

		class SignIn : MonoBehaviour {
			public Action<bool> callback;
			int frames;

			void Update() {
				if (++frames < 25)
					return;
				Destroy(gameObject);
				instance.signedIn = Environment.GetEnvironmentVariable("PLAYGAMES_SIGNIN") != "refuse";
				callback(instance.signedIn);
			}
		}

		public static bool DebugLogEnabled;
		static PlayGamesPlatform instance = new PlayGamesPlatform();
		Dictionary<string, double> achievements = new Dictionary<string, double>();
		Dictionary<string, long> leaderboards = new Dictionary<string, long>();
		string defaultLeaderboard;
		bool signedIn;

		public static PlayGamesPlatform Instance { get { return instance; } }

		public static PlayGamesPlatform Activate() {
			Social.Active = instance;
			return instance;
		}

		static bool Online { get { return Environment.GetEnvironmentVariable("PLAYGAMES_OFFLINE") != "1"; } }

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback) {
			new GameObject("Play Games sign-in").AddComponent<SignIn>().callback = callback;
		}

		public void SignOut() {
			signedIn = false;
			Console.WriteLine("Play Games: signed out");
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (Online)
				achievements[achievementID] = progress;
			callback(Online);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (Online && (!leaderboards.ContainsKey(board) || leaderboards[board] < score))
				leaderboards[board] = score;
			callback(Online);
		}

		public void LoadScores(string board, Action<IScore[]> callback) {
			callback(leaderboards.ContainsKey(board) ? new IScore[] { new Score { value = leaderboards[board] } } : new IScore[0]);
		}

		public void SetDefaultLeaderboardForUI(string board) {
			defaultLeaderboard = board;
		}

		public void ShowAchievementsUI() {
			Console.WriteLine("Play Games achievements:");
			foreach (var a in achievements)
				Console.WriteLine("  " + a.Key + " " + a.Value + "%");
		}

		public void ShowLeaderboardUI() {
			Console.WriteLine("Play Games leaderboard " + (defaultLeaderboard ?? "(all)") + ":");
			foreach (var b in leaderboards)
				if (defaultLeaderboard == null || b.Key == defaultLeaderboard)
					Console.WriteLine("  " + b.Key + " " + b.Value);
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer {
	public class Invitation {}

	public class TurnBasedMatch {}
}
