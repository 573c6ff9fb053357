/// <summary>
/// Game levels; each has its own saved best score, leaderboard and achievements.
/// </summary>
public enum Difficulty {
	Easy, Normal, Hard
}
