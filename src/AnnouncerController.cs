/*
 * Picks announcer lines for game moments, such as the intro, a dot colour, encouragement or a
 * random pump-up, and hands them to AudioManager. Every request goes through PlayAnnouncer, which
 * shares one cooldown so at most one line starts per five seconds, and later requests are dropped,
 * not queued.
 */
using UnityEngine;
using System.Collections;

public class AnnouncerController : MonoBehaviour
{
	/// <summary>
	/// timeOfNextAnnouncer starts at 0, so the first request always plays.
	/// </summary>
	float timeOfNextAnnouncer, delayForAnnouncer = 5f;
	AnnouncerClip[] pumpUpClips = new AnnouncerClip[] {AnnouncerClip.Funktastic, AnnouncerClip.Groovalicious, AnnouncerClip.OhYeah, AnnouncerClip.YoureFelineTheGroove};
	AnnouncerClip[] encourageClips = new AnnouncerClip[] {AnnouncerClip.HangInThere, AnnouncerClip.KeepTrying, AnnouncerClip.LetsGo, AnnouncerClip.MoveIt, AnnouncerClip.Oooooh, AnnouncerClip.PickUpThatBeat};

	public static AnnouncerController instance {get; private set;}

	void Awake()
	{
		instance = this;
	}

	public void Intro()
	{
		StartCoroutine("IntroDelayed");
	}

	IEnumerator IntroDelayed()
	{
		yield return new WaitForSeconds(0.2f);
		PlayAnnouncer(AnnouncerClip.WelcomeToGrooveLines);
	}

	public void PlayBeatColour(DotColour colour)
	{
		// Any other colour plays nothing.
		switch (colour)
		{
			case DotColour.Blue:
			{
				PlayAnnouncer(AnnouncerClip.YouGotTheBlues);
				break;
			}
			case DotColour.Green:
			{
				PlayAnnouncer(AnnouncerClip.YoureAGreenMachine);
				break;
			}
			case DotColour.Purple:
			{
				PlayAnnouncer(AnnouncerClip.Purple);
				break;
			}
			case DotColour.Red:
			{
				PlayAnnouncer(AnnouncerClip.YouWereRedyForThatOne);
				break;
			}
		}
	}

	public void Encourage()
	{
		AnnouncerClip randomClip = encourageClips[Random.Range(0, encourageClips.Length)];
		PlayAnnouncer(randomClip);
	}

	public void PumpUp()
	{
		AnnouncerClip randomClip = pumpUpClips[Random.Range(0, pumpUpClips.Length)];
		PlayAnnouncer(randomClip);
	}
	
	private void PlayAnnouncer(AnnouncerClip clip)
	{
		if (Time.time < timeOfNextAnnouncer)
		{
			return;
		}
		AudioManager.instance.PlayAnnouncer(clip);
		// The cooldown starts even when AudioManager skips the line because the announcer is
		// muted.
		timeOfNextAnnouncer = Time.time + delayForAnnouncer;
	}
}
