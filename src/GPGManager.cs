using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Reports achievements to Google Play Games.
/// </summary>
public class GPGManager : MonoBehaviour
{
	public static GPGManager instance { get; private set; }

	void Awake()
	{
		instance = this;
	}

	public void IncrementAchievement(string achievementId, int steps)
	{
		PlayGamesPlatform.Instance.IncrementAchievement(achievementId, steps, (bool success) => {});
	}

	/// <summary>
	/// An unlock is reported as 100 percent progress.
	/// </summary>
	public void UnlockAchievement(string achievementId)
	{
		PlayGamesPlatform.Instance.ReportProgress(achievementId, 100.0, (bool success) => {});
	}
}
