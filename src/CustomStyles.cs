/*
 * Fixed indices into a style array; MaxStyles is the count, one past the last index.
 */
using UnityEngine;

public static class CustomStyles {
	public const int TopLabel = 0;
	public const int MiddleLabel = 1;
	public const int ScoreShadowLabel = 2;
	public const int Loading = 3;
	public const int LoadingLabel = 4;
	public const int ScoreLabel = 5;
	public const int SoundOnButton = 6;
	public const int SoundOffButton = 7;
	public const int MaxStyles = 8;
}
