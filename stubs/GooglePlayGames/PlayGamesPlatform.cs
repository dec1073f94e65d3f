// Stand-in for the Google Play Games plug-in (a sign-in service): nothing is sent; what is reported is kept
// by achievement id and logged with the game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		// Steps for an incremental achievement, percent for one reported by progress.
		public readonly Dictionary<string, double> reported = new Dictionary<string, double>();

		public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
		{
			reported.TryGetValue(achievementId, out var total);
			reported[achievementId] = total + steps;
			Debug.Log("Play Games: " + achievementId + " +" + steps);
			callback(true);
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			reported[achievementId] = progress;
			Debug.Log("Play Games: " + achievementId + " at " + progress + "%");
			callback(true);
		}
	}
}
