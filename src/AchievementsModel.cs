/*
 * Tracks achievement progress as integers keyed by achievement id and decides from it which songs
 * are playable. LoadAchievements seeds the progress. SetAchievement, IncrementAchievement and
 * UnlockAchievement change it, and the last two also forward to GPGManager unless told not to.
 * CheckAchievement turns a game result into increments or unlocks, and IsAchievementUnlocked
 * compares stored progress with per-id thresholds. getUnlockString and IsSongLocked each map a
 * song to one achievement through that check, and Awake publishes the component as the static
 * instance, so callers need it awake first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementsModel : MonoBehaviour
{
	/// <summary>
	/// Thresholds for stored progress, except requiredHighscore, which CheckAchievement compares
	/// with a single game's score; the hint texts in getUnlockString repeat these numbers, so
	/// change both together.
	/// </summary>
	int requiredAccumulation = 5000000, requiredHighscore = 200000, requiredDays = 5, requiredFewGames = 50, requiredGames = 250;
	DateTime lastDayPlayed = DateTime.Now;
	/// <summary>
	/// Holds a running count for counted achievements and 1 for one-shot ones once unlocked; an
	/// absent id reads as 0.
	/// </summary>
	Dictionary <string, int> achievementsProgress = new Dictionary<string, int>();

	public static AchievementsModel instance { get; private set; }

	void Awake()
	{
		instance = this;
	}

	public void LoadAchievements(Dictionary<string, object> allAchievements)
	{
		foreach (KeyValuePair<string, object> achievement in allAchievements)
		{
			// Add throws if an id is already present, so this expects an empty map or new ids; a
			// value whose text is not an integer within int range makes int.Parse throw.
			achievementsProgress.Add (achievement.Key, int.Parse(achievement.Value.ToString()));
		}
	}

	public void SetAchievement(string achievementId, int value)
	{
		if (achievementsProgress.ContainsKey(achievementId))
		{
			achievementsProgress[achievementId] = value;
		}
		else
		{
			achievementsProgress.Add(achievementId, value);
		}
	}

	public void IncrementAchievement(string achievementId, long amount, bool reportToGPG = true)
	{
		if (achievementsProgress.ContainsKey(achievementId))
		{
			// The long is cast to int, so in an unchecked context amounts beyond int range lose
			// their high bits, and the sum can wrap as well.
			achievementsProgress[achievementId] += (int)amount;
		}
		else
		{
			achievementsProgress.Add(achievementId, (int)amount);
		}

		if (reportToGPG)
		{
			GPGManager.instance.IncrementAchievement(achievementId, (int)amount);
		}
	}

	public void UnlockAchievement(string achievementId)
	{
		// Only the first unlock for an id is stored and reported; progress 0, or none, is not yet
		// unlocked.
		if (GetAchievementProgress(achievementId) == 0)
		{
			// Storing 1 before reporting makes any later call for this id do nothing.
			SetAchievement(achievementId, 1);
			GPGManager.instance.UnlockAchievement(achievementId);
		}
	}

	public void CheckAchievement(string achievementId, long score)
	{
		if (achievementId == GPGConstants.achievement_accumulator)
		{
			// Once the total reaches the threshold nothing more is added, so a later call cannot
			// send the service unlock again.
			if (GetAchievementProgress(achievementId) >= requiredAccumulation)
			{
				return;
			}

			// Progress is kept locally only; the service sees a single unlock when the threshold
			// is crossed, e.g. 4,900,000 + 150,000 unlocks. The progress entry would block
			// UnlockAchievement, so the unlock goes to the service directly.
			IncrementAchievement(achievementId, score, false);
			if (GetAchievementProgress(achievementId) >= requiredAccumulation)
			{
				GPGManager.instance.UnlockAchievement (achievementId);
			}
		}
		else if (achievementId == GPGConstants.achievement_gotta_rock_that)
		{
			// Only this game's score counts, e.g. 200,000 unlocks and 199,999 does not; ids other
			// than these two are ignored by this method.
			if (score >= requiredHighscore && GetAchievementProgress(achievementId) == 0)
			{
				UnlockAchievement (achievementId);
			}
		}
	}

	public int GetAchievementProgress(string achievementId)
	{
		if (achievementsProgress.ContainsKey(achievementId))
		{
			return achievementsProgress[achievementId];
		}
		else
		{
			return 0;
		}
	}

	public bool IsAchievementUnlocked(string achievementId)
	{
		if (achievementId == GPGConstants.achievement_jam_session)
		{
			// This id counts as unlocked by mere presence, even with a stored 0.
			return achievementsProgress.ContainsKey(achievementId);
		}
		else if (achievementId == GPGConstants.achievement_gotta_rock_that)
		{
			return GetAchievementProgress(achievementId) > 0;
		}
		else if (achievementId == GPGConstants.achievement_new_curator)
		{
			return GetAchievementProgress(achievementId) >= requiredFewGames;
		}
		else if (achievementId == GPGConstants.achievement_accumulator)
		{
			return GetAchievementProgress(achievementId) >= requiredAccumulation;
		}
		else if (achievementId == GPGConstants.achievement_bookworm)
		{
			return GetAchievementProgress(achievementId) >= requiredGames;
		}
		// Ids not listed here never count as unlocked.
		return false;
	}

	public Dictionary<string, int> GetAllAchievements()
	{
		// Returns the live map, so caller edits change this model's state.
		return achievementsProgress;
	}

	public void SetLastDayPlayed(DateTime day)
	{
		lastDayPlayed = day;
	}

	/// <summary>
	/// An empty string means the song's achievement is unlocked or the song is not tied to one.
	/// </summary>
	public string getUnlockString(MusicClip song)
	{
		if (song == MusicClip.Boogaloo)
		{
			if (IsAchievementUnlocked(GPGConstants.achievement_accumulator))
			{
				return string.Empty;
			}
			return "Accumulate 5,000,000 points";
		}
		else if (song == MusicClip.DanceTime)
		{
			if (IsAchievementUnlocked(GPGConstants.achievement_new_curator)) 
			{
				return string.Empty;
			}
			return "Play 50 games";
		}
        else if (song == MusicClip.LeFunk)
		{
			if (IsAchievementUnlocked(GPGConstants.achievement_gotta_rock_that)) 
			{
				return string.Empty;
			}
			return "Get 200,000 points in a single game";
		}
		else if (song == MusicClip.OuterJourney)
		{
			if (IsAchievementUnlocked(GPGConstants.achievement_bookworm))
			{
				return string.Empty;
			}
			return "Play 250 games";
		}
		else if (song == MusicClip.SpaceVoyager)
		{
			if (IsAchievementUnlocked(GPGConstants.achievement_jam_session))
			{
				return string.Empty;
			}
			return "Get into a freestyle jam session";
		}
        else
            return string.Empty;
	}

    public bool IsSongLocked(MusicClip song)
    {
        if (song == MusicClip.Boogaloo)
        {
            if (IsAchievementUnlocked(GPGConstants.achievement_accumulator))
            {
                return false;
            }

            return true;
        }
        else if (song == MusicClip.DanceTime)
        {
            if (IsAchievementUnlocked(GPGConstants.achievement_new_curator))
            {
                return false;
            }

            return true;
        }
        else if (song == MusicClip.LeFunk)
        {
            if (IsAchievementUnlocked(GPGConstants.achievement_gotta_rock_that))
            {
                return false;
            }

            return true;
        }
        else if (song == MusicClip.OuterJourney)
        {
            if (IsAchievementUnlocked(GPGConstants.achievement_bookworm))
            {
                return false;
            }

            return true;
        }
        else if (song == MusicClip.SpaceVoyager)
        {
            if (IsAchievementUnlocked(GPGConstants.achievement_jam_session))
            {
                return false;
            }

            return true;
        }
        else
        {
            // Songs not tied to an achievement are never locked.
            return false;
        }
    }
}
