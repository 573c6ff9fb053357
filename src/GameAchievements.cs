/*
 * Holds each achievement's unlock rule, local progress and last confirmed report, all kept in
 * PlayerPrefs, and reports progress to the social platform when the player is signed in.
 * GameAchievements keeps the registered list plus one leaderboard per level. ScoreBoard calls
 * CheckMeetingConditions at round end to unlock what the score earned, and CheckAllSended at round
 * start to resend anything not yet confirmed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;

public class GameAchievement
{
	public delegate bool CheckUnlockConditions();

	string id;
	string title;
	Difficulty? difficulty;
	CheckUnlockConditions checkUnlockConditionsFunc;

	GameAchievement next;

	/// <summary>
	/// Keys are the title plus the level, e.g. "eachievement10BlocksEasy"; with no level the key is
	/// the title alone.
	/// </summary>
	string persistName;
	string sentPersistName;

	/// <summary>
	/// Null means the value has not been loaded from PlayerPrefs yet.
	/// </summary>
	float? progress;
	float? sent;
	bool? revealed;

	public GameAchievement(string title, string id, CheckUnlockConditions checkUnlockConditionsFunc, Difficulty? difficulty = null, GameAchievement next = null) {
		this.title = title;
		this.id = id;
		this.checkUnlockConditionsFunc = checkUnlockConditionsFunc;
		this.next = next;
		this.difficulty = difficulty;
		persistName = title + difficulty;
		sentPersistName = "sent_" + title + difficulty;
	}

	public string Title {
		get {
			return title;
		}
	}

	public Difficulty? Difficulty {
		get {
			return difficulty;
		}
	}

	public float Progress {
		get {
			// A missing key means no progress yet, so progress starts at 0.
			if(!progress.HasValue) {
				if(PlayerPrefs.HasKey(persistName)) {
					progress = PlayerPrefs.GetFloat(persistName);
				} else {
					progress = 0.0f;
				}
			}
			return progress.Value;
		}
		private set {
			revealed = true;
			// Progress only ever rises and is saved each time it does; reaching 100 can reveal the
			// chained next achievement.
			if(Progress < value) {
				progress = value;
				PlayerPrefs.SetFloat(persistName, progress.Value);
				if(progress.Value >= 100.0f && next != null) {
					if(!next.Revealed) {
						next.Reveal();
					}
				}
			}
		}
	}

	public float? Sent {
		get {
			// A null result means the platform has never confirmed a report for this achievement.
			if(!sent.HasValue) {
				if(PlayerPrefs.HasKey(sentPersistName)) {
					sent = PlayerPrefs.GetFloat(sentPersistName);
				} else {
					sent = null;
				}
			}
			return sent;
		}
		private set {
			sent = value;
			PlayerPrefs.SetFloat(sentPersistName, sent.Value);
		}
	}

	public bool Unlocked {
		get {
			return Progress >= 100.0f;
		}
	}

	bool Revealed {
		get {
			if(!revealed.HasValue) {
				revealed = PlayerPrefs.HasKey(persistName);
			}
			return revealed.Value;
		}
	}

	bool MeetInitalUnlockConditions() {
		if(Unlocked) {
			return false;
		} else if(difficulty.HasValue) {
			return difficulty.Value == ScoreBoard.Difficulty;
		} else {
			return true;
		}
	}

	public void Check() {
		if(MeetInitalUnlockConditions() && checkUnlockConditionsFunc()) {
			Unlock ();
		}
	}

	void Reveal() {
		if(!Revealed) {
			// ignore google play
			if (!Social.localUser.authenticated) {
				return;
			}
			
			// Progress is set locally before the report goes out; Sent changes only when the
			// callback reports success.
			Social.ReportProgress(id, Progress = 0.0f, delegate(bool success) {
				if(success) {
					Sent = Progress;
				}
			});
			
			return;
		}
	}

	void Unlock() {
		// Progress becomes 100 locally at once, so an unsent or failed report leaves Sent behind and
		// Resend retries it later.
		Progress = 100.0f;

		// ignore google play
		if (!Social.localUser.authenticated) {
			return;
		}

		Social.ReportProgress(id, Progress, delegate(bool success) {
			if(success) {
				Sent = Progress;
			}
		});
	}

	public void Resend() {
		// Resends when local progress differs from the last confirmed value or nothing was ever
		// confirmed, e.g. Progress 100 with Sent 0.
		if (Sent != Progress || Sent == null) {
			if (!Social.localUser.authenticated) {
				return;
			}

			Social.ReportProgress (id, Progress, delegate(bool success) {
				if (success) {
					Sent = Progress;
				}
			});
		}
	}
}

public static class GameAchievements
{
	/// <summary>
	/// Kept in registration order, which Check and Resend follow.
	/// </summary>
	static List<GameAchievement> achievements = new List<GameAchievement>();

	static GameAchievement FindByTitle(string title) {
		if (string.IsNullOrEmpty (title)) {
			return null;
		}

		foreach(GameAchievement achievement in achievements) {
			if(achievement.Title == title) {
				return achievement;
			}
		}
		return null;
	}

	class TopScore {
		public string Id;
		public int MinScore;
		public int RealScore;

		public TopScore(string id, int minScore) {
			Id = id;
			MinScore = minScore;
			RealScore = -1;
		}
	}
	
	/// <summary>
	/// One leaderboard per level; indexing with a level that was never added throws
	/// KeyNotFoundException, and AddTopScore throws on a repeated level.
	/// </summary>
	static Dictionary <Difficulty, TopScore> topScores = new Dictionary<Difficulty, TopScore> ();

	public static void SelectLeaderboard(Difficulty difficulty) {
		if (!Social.localUser.authenticated) {
			return;
		}

		// Stores the value of the first returned entry as RealScore; an empty result leaves
		// RealScore unchanged.
		PlayGamesPlatform.Instance.LoadScores(topScores[difficulty].Id, delegate(IScore[] score) {
			if(score.Length > 0) {
				topScores[difficulty].RealScore = (int)score[0].value;
			}
		});

		// Makes this level's leaderboard the default one shown by the platform's leaderboard UI.
		PlayGamesPlatform.Instance.SetDefaultLeaderboardForUI(topScores[difficulty].Id);
	}

	public static void Reset() {
		achievements.Clear();
		topScores.Clear();
	}

	public static void Add(string title, string id, GameAchievement.CheckUnlockConditions checkUnlockConditionsFunc, Difficulty? difficulty = null, string nextAchievement = null) {
		// nextAchievement must already be registered; otherwise FindByTitle returns null and no
		// chain link is made.
		achievements.Add(new GameAchievement(title, id, checkUnlockConditionsFunc, difficulty, FindByTitle(nextAchievement)));
	}

	public static void AddTopScore(Difficulty difficulty, string id, int minMaxScore) {
		topScores.Add(difficulty, new TopScore(id, minMaxScore));
	}

	public static int RealTopScore {
		get {
			return topScores [ScoreBoard.Difficulty].RealScore;
		}
	}

	public static int MinTopScore {
		get {
			return topScores [ScoreBoard.Difficulty].MinScore;
		}
	}

	public static void ReportMaxScore(int maxScore) {
		// ignore google play
		if (!Social.localUser.authenticated) {
			return;
		}

		// Posts to the current level's leaderboard; ShowToast is called only on success.
		Social.ReportScore(maxScore, topScores[ScoreBoard.Difficulty].Id, delegate(bool success) {
			if(success) {
				Android.CurrentActivity.ShowToast("Top Score Reported");
			}
		});
		
		return;
	}

	public static void CheckMeetingConditions() {
		foreach(GameAchievement achievement in achievements) {
			achievement.Check();
		}
	}

	public static void CheckAllSended() {
		foreach(GameAchievement achievement in achievements) {
			achievement.Resend();
		}
	}
}
