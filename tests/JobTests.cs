/*
 * Drives the built scene frame by frame and checks each player-facing job: playing a song to the
 * beat, tapping, holding and missing beats, the square power, pausing, achievements, ads, the
 * announcer, audio, the tutorial, the doors and the dots. Each test moves time with Run or
 * UntilBeat and feeds touches through Touch at points given by Screen. It then reads the outcome
 * from static game state such as Beats, Score and RockBarScript, from the scene's objects, and
 * from the Printed log of what was played or shown.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One test a job, through the scene as the program builds it.
public class JobTests : SceneTest
{
	/// <summary>
	/// Which hit line plays is not fixed, so the log is matched against any one of these.
	/// </summary>
	const string hitLines = "play (YouGotTheBlues|YoureAGreenMachine|Purple|YouWereRedyForThatOne|Funktastic|Groovalicious|OhYeah|YoureFelineTheGroove)";

	[Fact]
	public void PlaysASong()
	{
		int beatCount = 0;
		// The counter is subscribed before the first frame runs, so the count of 21 includes the
		// very first beat.
		Beats.onBeatHandler += (beat, wait) => beatCount++;
		Run(0.05f);
		// After 0.05 s exactly one line is on the bar, and its dot shows the colour of beat 6.
		var firstLine = Object.FindObjectsOfType<BeatBarLineScript>().Single();
		var firstBeat = Beats.FindBeat(6);
		Assert.True(Shows(firstLine.dotImage, "DotImage" + firstBeat.color));
		Assert.Equal(firstBeat.color, Dot(0, 0).dotColour);

		UntilBeat(7, 0.5f);
		Assert.Equal(7, Object.FindObjectsOfType<BeatBarLineScript>().Length);
		// By beat 7 there are seven lines, and the first has slid to about x = -2.
		Assert.InRange(firstLine.transform.position.x, -2.1f, -1.9f);
		Run(0.15f);
		Assert.True(scene.cat.transform.localPosition.y < -2.05f);

		// 21 beats by 10.45 s, the loop at 8 s included.
		Run(10.45f - Time.time);
		// Running for 10.45 minus Time.time brings the clock to exactly 10.45 s, whatever the
		// earlier steps took.
		Assert.Equal(21, beatCount);
		Assert.Contains("play LeFunk", Printed);
		Assert.Contains("play WelcomeToGrooveLines", Printed);
	}

	[Fact]
	public void TapsBeats()
	{
		// The range 88 to 100 allows the tap to land up to about an eighth of the allowable error
		// away from the beat.
		TapBeat(6);
		Assert.InRange(Score.score, 88, 100);
		Assert.Equal(1, Score.combo);
		Assert.Equal(60, RockBarScript.instance.rockage);

		int score = Score.score;
		TapBeat(7);
		// Beat 7 adds a flat 10 points and does not raise the combo. Four colour hits, on beats 6,
		// 8, 10 and 12, give a combo of 4. Rockage goes from 60 to 90 over the last three of those
		// hits.
		Assert.Equal(score + 10, Score.score);

		TapBeat(8);
		TapBeat(10);
		TapBeat(12);
		Assert.Equal(4, Score.combo);
		Assert.Equal(90, RockBarScript.instance.rockage);

		// Nearer its own beat than the last one, an earlier tap still scores it.
		TapBeat(14, 0.2f);
		Assert.Equal(5, Score.combo);
		Assert.Matches(hitLines, Printed);
	}

	[Fact]
	public void HoldsABeat()
	{
		BeatsManager.Beat hold = null;
		// Steps one frame at a time until a hold, meaning beatLength above 0, appears among the
		// six beats from the current one. This is needed because which beat holds is not known in
		// advance.
		while (hold == null)
		{
			Engine.Step();
			hold = Enumerable.Range(Beats.currentBeat, 6).Select(Beats.FindBeat).FirstOrDefault(beat => beat != null && beat.beatLength > 0);
		}

		UntilBeat(hold.beatCount);
		// Pressing at the hold's start beat starts the slide particles and plays its colour's
		// sound. The drag across two neighbours keeps the press going.
		Touch(TouchPhase.Began, Screen(0, 0));
		Assert.True(BeatBarScript.instance.slidePS.isPlaying);
		Assert.Contains("play Sound" + hold.color, Printed);
		Touch(TouchPhase.Moved, Screen(1, 0));
		Touch(TouchPhase.Moved, Screen(2, 0));

		UntilBeat(hold.beatCount + hold.beatLength);
		int score = Score.score;
		// Releasing on the hold's last beat scores more than 100 and counts once in the combo. It
		// leaves one DestroySoon object, which is gone within 1.1 s.
		Touch(TouchPhase.Ended, Screen(2, 0));
		Assert.True(Score.score > score + 100);
		Assert.Equal(1, Score.combo);
		Assert.False(BeatBarScript.instance.slidePS.isPlaying);
		Assert.Single(Object.FindObjectsOfType<DestroySoon>());
		Run(1.1f);
		Assert.Empty(Object.FindObjectsOfType<DestroySoon>());
	}

	[Fact]
	public void MissesABeatTwoBeatsLate()
	{
		TapBeat(6);
		TapBeat(8);
		UntilBeat(11, 0.5f);
		// Beat 10 is still open half a beat into beat 11. It drops as a miss only at beat 12, two
		// beats late.
		Assert.NotNull(Beats.FindBeat(10));
		Assert.DoesNotContain("SoundMiss", Printed);

		UntilBeat(12, 0.5f);
		Assert.Null(Beats.FindBeat(10));
		Assert.Contains("play SoundMiss", Printed);
		Assert.Matches("play (HangInThere|KeepTrying|LetsGo|MoveIt|Oooooh|PickUpThatBeat)", Printed);
		// The miss leaves rockage at 60 and resets the combo. It greys a line's dot to red 0.5 at
		// full alpha, shows the cat's bad image and moves the dancing cat to x = -100.
		Assert.Equal(60, RockBarScript.instance.rockage);
		Assert.Equal(0, Score.combo);
		Assert.Contains(Object.FindObjectsOfType<BeatBarLineScript>(), line => line.dotImage.color.r == 0.5f && line.dotImage.color.a == 1f);
		Assert.True(scene.cat.badImage.gameObject.activeSelf);
		Assert.Equal(-100f, scene.cat.dancingCat.transform.localPosition.x);
	}

	[Fact]
	public void SquarePowerClearsBeatsForEightBeats()
	{
		Run(2f);
		var lines = Object.FindObjectsOfType<BeatBarLineScript>();
		// The path runs 0,0 to 1,0 to 1,1 to 0,1 and back to 0,0, then lifts. This closed square
		// turns every line already on the bar to the empty image.
		Touch(TouchPhase.Began, Screen(0, 0));
		Touch(TouchPhase.Moved, Screen(1, 0));
		Touch(TouchPhase.Moved, Screen(1, 1));
		Touch(TouchPhase.Moved, Screen(0, 1));
		Touch(TouchPhase.Moved, Screen(0, 0));
		Touch(TouchPhase.Ended, Screen(0, 0));
		Assert.All(lines, line => Assert.True(Shows(line.dotImage, "_DefaultNone")));

		int start = Beats.currentBeat;
		UntilBeat(start + 8, 0.5f);
		// Eight beats on, no beat is scheduled anywhere up to start + 19. Two beats later, new
		// beats are back among the six from start + 10.
		Assert.All(Enumerable.Range(0, start + 20), beat => Assert.Null(Beats.FindBeat(beat)));
		UntilBeat(start + 10, 0.5f);
		Assert.Contains(Enumerable.Range(start + 10, 6), beat => Beats.FindBeat(beat) != null);
	}

	[Fact]
	public void PauseButtonPausesTheBeats()
	{
		Run(1f);
		// With y counted up from the bottom, this point is 64 px from the left and 36 px below the
		// top of the 1280 by 720 screen, where the pause button is.
		Touch(TouchPhase.Began, new Vector2(64f, 684f));
		Assert.True(GameController.instance.pauseMenu.activeSelf);
		int beat = Beats.currentBeat;
		Run(2f);
		Assert.Equal(beat, Beats.currentBeat);
	}

	[Fact]
	public void AchievementsReachPlayGamesAndUnlockSongs()
	{
		var achievements = AchievementsModel.instance;
		var reported = PlayGamesPlatform.Instance.reported;
		// High-score progress of 0 keeps LeFunk locked. Checking it with 250,000 reports 100 to
		// Play Games, unlocks the song and empties its unlock text.
		achievements.LoadAchievements(new Dictionary<string, object> { { GPGConstants.achievement_gotta_rock_that, 0 } });
		Assert.True(achievements.IsSongLocked(MusicClip.LeFunk));
		achievements.CheckAchievement(GPGConstants.achievement_gotta_rock_that, 250000);
		Assert.Equal(100.0, reported[AchievementType.Highscore]);
		Assert.False(achievements.IsSongLocked(MusicClip.LeFunk));
		Assert.Equal(string.Empty, achievements.getUnlockString(MusicClip.LeFunk));

		// TryGetValue leaves steps at 0 when nothing has been reported yet, so the sum holds
		// either way.
		reported.TryGetValue(AchievementType.PlayManyGames, out var steps);
		achievements.IncrementAchievement(GPGConstants.achievement_bookworm, 3);
		Assert.Equal(steps + 3, reported[AchievementType.PlayManyGames]);
	}

	[Fact]
	public void AdsStartOneSecondIn()
	{
		Run(0.95f);
		// Ads start between 0.95 and 1.05 s: nothing from Flurry before, and both services after.
		Assert.DoesNotContain("Flurry", Printed);
		Run(0.1f);
		Assert.Contains("Flurry: session started", Printed);
		Assert.Contains("Chartboost: started", Printed);
	}

	[Fact]
	public void AnnouncerKeepsFiveSecondsBetweenLines()
	{
		Run(1f);
		Assert.Contains("play WelcomeToGrooveLines", Printed);
		AnnouncerController.instance.PlayBeatColour(DotColour.Blue);
		// A colour line asked for right after the welcome is dropped. The same request 4.3 s
		// later, at 5.3 s in all, plays.
		Assert.DoesNotContain("YouGotTheBlues", Printed);
		Run(4.3f);
		AnnouncerController.instance.PlayBeatColour(DotColour.Blue);
		Assert.Contains("play YouGotTheBlues", Printed);
	}

	[Fact]
	public void AudioMutesAndCallsBackAtTheEnd()
	{
		var audio = AudioManager.instance;
		var ended = new List<string>();
		AudioManager.endOfSoundDelegate = clip => ended.Add(clip.ToString());
		AudioManager.endOfMusicDelegate = clip => ended.Add(clip.ToString());
		AudioManager.endOfAnnouncerDelegate = clip => ended.Add(clip.ToString());
		// While sound or announcer is muted, the play calls return null. Music started while muted
		// stays muted after UnmuteMusic.
		audio.MuteSound();
		audio.MuteAnnouncer();
		Assert.Null(audio.PlaySound(SoundClip.DoorSlam));
		Assert.Null(audio.PlayAnnouncer(AnnouncerClip.OhYeah));
		audio.UnmuteSound();
		audio.UnmuteAnnouncer();
		Assert.NotNull(audio.PlayAnnouncer(AnnouncerClip.OhYeah));
		var slam = audio.PlaySound(SoundClip.DoorSlam);
		audio.MuteMusic();
		var song = audio.PlayMusic(MusicClip.Boogaloo);
		audio.UnmuteMusic();
		Assert.True(song.mute);

		Run(0.3f);
		// Within 0.3 s only the slam has ended and called back. Its finished object then compares
		// equal to null.
		Assert.Equal(new[] { "DoorSlam" }, ended);
		Assert.True(slam == null);
		audio.PauseAllMusic();
		Run(0.5f);
		Assert.False(song.isPlaying);
		audio.ResumeAllMusic();
		Assert.True(song.isPlaying);
		audio.StopAllMusic();
		Run(1f);
		// Stopping all music ends the rest, and each calls back once: the song, LeFunk, and both
		// announcer lines. They are sorted by name because the order they end in is not checked.
		Assert.Equal(new[] { "Boogaloo", "DoorSlam", "LeFunk", "OhYeah", "WelcomeToGrooveLines" }, ended.OrderBy(name => name));
		// The delegates are static, so they are cleared here to keep them from reaching other
		// tests.
		AudioManager.endOfSoundDelegate = null;
		AudioManager.endOfMusicDelegate = null;
		AudioManager.endOfAnnouncerDelegate = null;
	}

	[Fact]
	public void TutorialLoops()
	{
		Run(4.8f);
		// By 4.8 s the tutorial has shown its three texts and then an empty one, in that order.
		Assert.Matches("(?s)text \"Touch and hold\".*text \"Create GROOVE LINES\".*text \"Release\".*text \"\"", Printed);
		Assert.InRange(scene.tutorial.transform.position.x, 2.8f, 3f);
	}

	[Fact]
	public void DoorsOpenAndCloseWithASlam()
	{
		var doors = DoorScript.instance;
		doors.OpenDoors();
		Run(0.4f);
		Assert.True(doors.doorsOpen);
		// After 0.4 s the doors are open and the left door rests at -9.6, 1.
		Assert.Equal(-9.6f, doors.leftDoor.transform.localPosition.x, 3);
		Assert.Equal(1f, doors.leftDoor.transform.localPosition.y, 3);

		doors.CloseDoors();
		Run(0.1f);
		// Closing takes between 0.1 s and 0.4 s before the slam plays.
		Assert.DoesNotContain("DoorSlam", Printed);
		Run(0.3f);
		Assert.Contains("play DoorSlam", Printed);
		Assert.Equal(4.35f, doors.rightDoor.transform.localPosition.x, 3);
	}

	[Fact]
	public void TutorialTextFadesInALoop()
	{
		var text = scene.tutorial.tutorialText;
		Run(0.9f);
		// The text's alpha is low at 0.9 s and near full at 1.8 s, so it rises between the two.
		Assert.InRange(text.Color.a, 0.3f, 0.45f);
		Run(0.9f);
		Assert.InRange(text.Color.a, 0.8f, 1f);
	}

	[Fact]
	public void DotsAreTouchedDraggedAndReplaced()
	{
		Run(0.1f);
		// A touch 31 px right of 460 + 72 × 3, 90 + 72 × 3 falls outside dot (3, 3), so that dot
		// does not light.
		Touch(TouchPhase.Began, new Vector2(460 + 72 * 3 + 31, 90 + 72 * 3));
		Assert.False(Shows(Dot(3, 3).dotSprite, "DotImage" + Dot(3, 3).dotColour));

		var first = Dot(0, 0);
		var second = Dot(1, 1);
		Touch(TouchPhase.Began, Screen(0, 0));
		Assert.True(Shows(first.dotSprite, "DotImage" + first.dotColour));
		Touch(TouchPhase.Moved, Screen(1, 1));
		Assert.True(first.IsConnected() && second.IsConnected());
		// After 0.25 s the joined dot has grown to scale 1.1. Releasing unjoins it and leaves its
		// empty image.
		Run(0.25f);
		Assert.Equal(1.1f, second.dotSprite.transform.localScale.x, 3);
		Touch(TouchPhase.Ended, Screen(1, 1));
		Assert.False(second.IsConnected());
		Assert.True(Shows(second.dotSprite, "DotImage" + second.dotColour + "Empty"));

		// Destroying a dot takes effect by the end of the frame, so after 0.05 s it compares equal
		// to null. The grid is back to 36 dots, and the new dot at (1, 1) has first's colour.
		second.DestroyDot();
		Run(0.05f);
		Assert.True(second == null);
		Assert.Equal(36, Object.FindObjectsOfType<DotScript>().Length);
		Assert.Equal(first.dotColour, Dot(1, 1).dotColour);
	}
}
