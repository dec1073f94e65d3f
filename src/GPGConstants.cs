/// <summary>
/// Achievement ids under the plug-in's constant names; each is the matching AchievementType id.
/// </summary>
public static class GPGConstants
{
	public const string achievement_jam_session = AchievementType.SquarePower;
	public const string achievement_gotta_rock_that = AchievementType.Highscore;
	public const string achievement_new_curator = AchievementType.PlayFewGames;
	public const string achievement_accumulator = AchievementType.AccumulateScore;
	public const string achievement_bookworm = AchievementType.PlayManyGames;
}
