/*
 * Checks the rules beneath the jobs directly against the game's static classes: the scheduler's
 * chunks by level, scoring by accuracy and colour, held beats, music control, achievement
 * thresholds, fades, and joining dots into squares. Where it can, each test calls Beats, Score,
 * AchievementsModel or FadeScript directly instead of touching the screen, and it moves time with
 * Run and UntilBeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : SceneTest
{
	/// <summary>
	/// Each GetNextBeat call moves the scheduler on, so this returns the next count beats in order.
	/// </summary>
	static List<BeatInfoColour> Draw(int count) => Enumerable.Range(0, count).Select(i => BeatScheduler.instance.GetNextBeat()).ToList();

	[Fact]
	public void SchedulerReadsChunksByLevel()
	{
		Run(0.02f);
		// After Reset, the first 40 beats are all single taps: coloured at even places and empty
		// at odd ones.
		BeatScheduler.instance.Reset();
		var first = Draw(40);
		Assert.All(first, beat => Assert.Equal(0, beat.beatLength));
		Assert.All(Enumerable.Range(0, 40), i => Assert.Equal(i % 2 == 1, first[i].beatColour == DotColour.None));

		// After 80 beats the second level's chunks, with holds of one beat and repeated colours (5).
		for (int beat = 0; beat < 81; beat++)
		{
			// Calling the handler for beats 0 to 80 takes the scheduler past beat 80 without
			// waiting for the music.
			Beats.onBeatHandler(beat, 0.5f);
		}
		// Dropping the first 8 of 68 draws leaves 60. The pairs at places 1 to 59 are then checked
		// for a colour repeated from the place before.
		var second = Draw(68).Skip(8).ToList();
		Assert.Contains(second, beat => beat.beatLength == 1);
		Assert.DoesNotContain(second, beat => beat.beatLength > 1);
		Assert.Contains(Enumerable.Range(1, 59), i => second[i].beatColour != DotColour.None && second[i].beatColour == second[i - 1].beatColour);
	}

	[Fact]
	public void EarlyAndLateTapsScoreByAccuracy()
	{
		UntilBeat(6);
		var early = Beats.FindBeat(6);
		// With allowable error E and t seconds still to go, a tap scores round(100 × (1 − t/E)).
		// For example, t = 0.1 and E = 0.5 give 80.
		int expected = Mathf.RoundToInt(100f * (1f - Beats.timeUntilNextBeat / Beats.allowableError));
		Beats.CheckForBeat(early.color, 1);
		Assert.Equal(expected, Score.score);
		Assert.Null(Beats.FindBeat(6));

		UntilBeat(9, 0.5f);
		var late = Beats.FindBeat(8);
		// Here d = wait − time until next beat is how late the tap is, and it adds round(200 × (1
		// − d/E)) × 2. For example, d = 0.25 and E = 0.5 give 200.
		expected += Mathf.RoundToInt(100f * 2 * (1f - (Beats.GetWaitTime() - Beats.timeUntilNextBeat) / Beats.allowableError)) * 2;
		Beats.CheckForBeat(late.color, 2);
		Assert.Equal(expected, Score.score);

		UntilBeat(10);
		// For any non-negative value c, c % 4 + 1 never equals c, so this is a different colour
		// from beat 10's. The wrong colour scores a flat 30 and leaves beat 10 open.
		var wrongColour = (DotColour)((int)Beats.FindBeat(10).color % 4 + 1);
		Beats.CheckForBeat(wrongColour, 3);
		Assert.Equal(expected + 30, Score.score);
		Assert.NotNull(Beats.FindBeat(10));
	}

	[Fact]
	public void HeldBeatScoresOnlyOnItsLastBeat()
	{
		UntilBeat(1, 0.5f);
		// The first argument counts beats ahead of the current one: 2 from beat 1 is beat 3, and 4
		// from beat 5 is beat 9, where the holds are started. A beat cannot be scheduled where one
		// already is.
		Assert.True(Beats.ScheduleBeat(2, DotColour.Red, 1, null));
		Assert.False(Beats.ScheduleBeat(2, DotColour.Blue, 0, null));
		UntilBeat(3);
		Beats.CheckForBeatStart(DotColour.Red);
		// A release on the hold's start beat instead of its last scores a flat 20 and no combo.
		Beats.CheckForBeat(DotColour.Red, 2);
		Assert.Equal(20, Score.score);
		Assert.Equal(0, Score.combo);

		UntilBeat(5, 0.5f);
		Assert.True(Beats.ScheduleBeat(4, DotColour.Red, 2, null));
		UntilBeat(9);
		Beats.CheckForBeatStart(DotColour.Red);
		UntilBeat(11);
		// Started at 9 and released at 11, the two-beat hold counts in the combo and is removed.
		Beats.CheckForBeat(DotColour.Red, 3);
		Assert.Equal(1, Score.combo);
		Assert.Null(Beats.FindBeat(9));
	}

	[Fact]
	public void MusicCanBeChangedStoppedAndResumed()
	{
		Run(0.1f);
		Beats.StopBeatManager();
		Assert.False(Beats.runBeatManager);
		Assert.Null(Beats.FindBeat(6));

		Beats.SetMusic(MusicClip.SpaceVoyager);
		Beats.ChangeBPM(60);
		// At 60 BPM, allowableError is 0.9.
		Assert.Equal(0.9f, Beats.allowableError, 3);
		Beats.StartBeatManager();
		Assert.Contains("play SpaceVoyager", Printed);
		Run(2.1f);
		// After 2.1 s the count is 3. Two paused seconds leave it there, and one more second after
		// resuming brings 4.
		Assert.Equal(3, Beats.currentBeat);

		Beats.PauseBeatManager();
		Run(2f);
		Assert.Equal(3, Beats.currentBeat);
		Beats.ResumeBeatManager();
		Run(1f);
		Assert.Equal(4, Beats.currentBeat);
	}

	[Fact]
	public void AchievementThresholds()
	{
		var achievements = AchievementsModel.instance;
		// Progress adds up: 4,900,000 + 150,000 = 5,050,000, which unlocks Boogaloo. Once reached,
		// a further 1,000 leaves it at 5,050,000.
		achievements.CheckAchievement(GPGConstants.achievement_accumulator, 4900000);
		Assert.True(achievements.IsSongLocked(MusicClip.Boogaloo));
		achievements.CheckAchievement(GPGConstants.achievement_accumulator, 150000);
		Assert.False(achievements.IsSongLocked(MusicClip.Boogaloo));
		Assert.Equal(100.0, PlayGamesPlatform.Instance.reported[AchievementType.AccumulateScore]);
		achievements.CheckAchievement(GPGConstants.achievement_accumulator, 1000);
		Assert.Equal(5050000, achievements.GetAchievementProgress(GPGConstants.achievement_accumulator));

		achievements.CheckAchievement(GPGConstants.achievement_gotta_rock_that, 199999);
		// 199,999 is one short, so LeFunk still shows its unlock text.
		Assert.Equal("Get 200,000 points in a single game", achievements.getUnlockString(MusicClip.LeFunk));
		achievements.SetAchievement(GPGConstants.achievement_new_curator, 49);
		achievements.SetAchievement(GPGConstants.achievement_bookworm, 250);
		Assert.True(achievements.IsSongLocked(MusicClip.DanceTime));
		Assert.False(achievements.IsSongLocked(MusicClip.OuterJourney));
		Assert.True(achievements.IsSongLocked(MusicClip.SpaceVoyager));
		achievements.SetAchievement(GPGConstants.achievement_jam_session, 0);
		Assert.False(achievements.IsSongLocked(MusicClip.SpaceVoyager));

		var saved = new Dictionary<string, object> { { GPGConstants.achievement_bookworm, "1" } };
		// A saved value that is a string is refused with ArgumentException.
		Assert.Throws<ArgumentException>(() => achievements.LoadAchievements(saved));
	}

	[Fact]
	public void FadeToAnOpacityAndFadeInHoldOut()
	{
		var faded = new GameObject("Faded");
		var sprite = faded.AddComponent<tk2dSprite>();
		var fade = faded.AddComponent<FadeScript>();
		Run(0.1f);
		fade.FadeObject(0.2f, 0.5f);
		Run(0.25f);
		// Fading from 1 to 0.2 over 0.5 s gives 1 − 0.8 × 0.5 = 0.6 halfway through. Once done,
		// the script removes itself.
		Assert.InRange(sprite.color.a, 0.55f, 0.65f);
		Run(0.3f);
		Assert.Equal(0.2f, sprite.color.a);
		Assert.Null(faded.GetComponent<FadeScript>());

		var held = faded.AddComponent<FadeScript>();
		held.FadeObject(1f, 0.5f, 0.5f, 0.5f);
		// The checks fit a 0.5 s fade in, a 0.5 s hold and a 0.5 s fade out. Alpha is 1 at 0.75 s,
		// partway out at 1.25 s, and 0 by 1.65 s, when the script is gone.
		Run(0.75f);
		Assert.Equal(1f, sprite.color.a);
		Run(0.5f);
		Assert.InRange(sprite.color.a, 0.1f, 0.9f);
		Run(0.4f);
		Assert.Equal(0f, sprite.color.a);
		Assert.Null(faded.GetComponent<FadeScript>());
	}

	[Fact]
	public void LineJoinsNeighboursAndClosesSquaresOfFour()
	{
		Run(0.1f);
		Touch(TouchPhase.Began, Screen(0, 0));
		Touch(TouchPhase.Moved, Screen(2, 2));
		// Dot (2, 2) is not a neighbour of (0, 0), so moving there does not join it.
		Assert.False(Dot(2, 2).IsConnected());
		Touch(TouchPhase.Moved, Screen(1, 0));
		Touch(TouchPhase.Moved, Screen(1, 1));
		Touch(TouchPhase.Moved, Screen(0, 0));
		// Returning to (0, 0) through three dots makes a triangle, not a square, so there is no
		// power. Index 4 of (0, 0) and index 3 of (1, 0) mark the link between them.
		Assert.Equal(0, SquarePowerScript.instance.squarePowerRemaining);
		Assert.True(Dot(0, 0).dotConnections[4] && Dot(1, 0).dotConnections[3]);

		Touch(TouchPhase.Moved, Screen(0, 1));
		Touch(TouchPhase.Moved, Screen(0, 0));
		// Closing through (0, 1) makes a square of four, which gives 8 beats of square power.
		// Releasing adds 40 and unjoins the dots.
		Assert.Equal(8, SquarePowerScript.instance.squarePowerRemaining);
		int score = Score.score;
		Touch(TouchPhase.Ended, Screen(0, 0));
		Assert.Equal(score + 40, Score.score);
		Assert.False(Dot(0, 0).IsConnected());
	}
}
