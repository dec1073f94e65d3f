/*
 * Groups leaderboard and achievement identifier strings into two sealed classes of constants, so
 * callers refer to each identifier by a named member instead of repeating the literal.
 */
using UnityEngine;

public sealed class LeaderboardName
{
	public const string TopScores = "YOUR_LEADERBOARD_ID_TOP_SCORES";
    public const string HighestCombo = "YOUR_LEADERBOARD_ID_HIGHEST_COMBO";
}

public sealed class AchievementType
{
    public const string SquarePower = "YOUR_ACHIEVEMENT_ID_SQUARE_POWER";
    public const string Highscore = "YOUR_ACHIEVEMENT_ID_HIGHSCORE";
    public const string PlayFewGames = "YOUR_ACHIEVEMENT_ID_PLAY_FEW_GAMES";
    public const string AccumulateScore = "YOUR_ACHIEVEMENT_ID_ACCUMULATE_SCORE";
    public const string PlayManyGames  = "YOUR_ACHIEVEMENT_ID_PLAY_MANY_GAMES";
}
