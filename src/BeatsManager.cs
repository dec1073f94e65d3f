/*
 * Keeps the game's beat clock in step with the playing music and judges player input against it. A
 * coroutine reads the music source's sample position, fires onBeatHandler once per beat, advances
 * currentBeat, marks beats missed once their windows have closed and tints the grid with the next
 * beat's colour. Beats are registered by absolute index through ScheduleBeat; CheckForBeatStart
 * begins a held beat, CheckForBeat judges a tap or a hold's release, and CancelBeat abandons a
 * hold. Square-power activation wipes all pending beats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BeatsManager : MonoBehaviour 
{
	public delegate void BeatHitCallback();
	public BeatHitCallback onBeatHitHandler;
	public delegate void BeatMissedCallback();
	public BeatMissedCallback onBeatMissedHandler;
	public delegate void BeatStartCallback();
	public BeatStartCallback onBeatStartHandler;
	public delegate void OnBeat(int currentBeat, float timeUntilNextBeat);
	public OnBeat onBeatHandler;
	
	public static BeatsManager instance
	{
		get;
		private set;
	}
	
	public bool runBeatManager
	{
		get;
		private set;
	}
	
	public int currentBpm = 120;
	/// <summary>
	/// Largest timing error, in seconds, still counted as on the beat; ChangeBPM sets it to one
	/// beat minus 0.1 s.
	/// </summary>
	public float allowableError = 0.4f;
	/// <summary>
	/// Index of the next beat to fire; it is incremented just after each onBeatHandler call.
	/// </summary>
	public int currentBeat;
	public float timeUntilNextBeat;
	
	/// <summary>
	/// Held beat whose start was accepted and whose release is still awaited.
	/// </summary>
	private Beat beatStarted;
	public float globalOffset;
	private MusicClip selectedMusic = MusicClip.LeFunk;
	private AudioSource currentMusicSource;
	
	public class Beat
	{
		public DotColour color;
		public int beatCount;
		public int beatLength;
		private bool beatMissed;
		
		private BeatBarLineScript beatBarLineScript;
		
		public Beat() 
		{
			color = DotColour.None;
			beatCount = 0;
			beatMissed = false;
		}
		
		public Beat(DotColour color, int beat, int beatLength, BeatBarLineScript beatBarLineScript)
		{
			this.color = color;
			this.beatCount = beat;
			this.beatLength = beatLength;
			this.beatBarLineScript = beatBarLineScript;
			this.beatMissed = false;
		}
	
		public void BeatHitCallback()
		{
			if (beatBarLineScript != null)
			{
				beatBarLineScript.ShowHitBeat();
			}
		}
		
		public void BeatMissedCallback()
		{
			// Only the first miss reaches the line's visuals and sound, so repeated misses on one
			// beat do not subtract rockage again.
			if (!beatMissed && beatBarLineScript != null)
			{
				beatBarLineScript.ShowMissedBeat();
			}
			
			beatMissed = true;
		}
		
		public void BeatStartCallback()
		{
			if (beatBarLineScript != null)
			{
				beatBarLineScript.ShowHitBeatStart();
			}
		}
	}
	
	/// <summary>
	/// Scheduled beats keyed by absolute beat index, at most one per index.
	/// </summary>
	private Dictionary<int, Beat> currentBeats = new Dictionary<int, Beat>();
	
	private void Awake()
	{
		instance = this;
		runBeatManager = false;
	}
	
	private void Start()
	{
		SquarePowerScript.instance.onSquarePowerChange += SquarePowerHandler;
	}
	
	public void ChangeBPM(int bpm)
	{
		currentBpm = bpm;
		allowableError = GetWaitTime() - 0.1f;
	}
	
	public bool ScheduleBeat(int beatsFromNow, DotColour color, int beatLength, BeatBarLineScript beatBarLineScript)
	{
		// The key is absolute: scheduling 6 beats ahead while beat 10 fires stores the beat at 16.
		// A taken index returns false and keeps the existing beat.
		if (currentBeats.ContainsKey(currentBeat + beatsFromNow))
		{
			return false;
		}
		

		currentBeats.Add(currentBeat + beatsFromNow, new Beat(color, currentBeat + beatsFromNow, beatLength, beatBarLineScript));
		
		return true;
	}
	
	public void CheckForBeatStart(DotColour color)
	{
		var waitTime = GetWaitTime();
		var timeError = 0f;
		
		// Early in the interval means just after the last beat (positive error); late means just
		// before the next (negative error). Where the two windows overlap, the nearer beat is taken.
		// Anything else is off the beat.
		if (timeUntilNextBeat + allowableError >= waitTime && timeUntilNextBeat * 2f > waitTime)
		{
			timeError = waitTime - timeUntilNextBeat;
		}
		else if (timeUntilNextBeat <= allowableError)
		{
			timeError = -timeUntilNextBeat;
		}
		else
		{
			return;
		}
			
		// Example at 120 BPM (0.5 s per beat) with 0.4 s allowed: 0.35 s to go is 0.15 s after the
		// last beat, so the error is +0.15 and beat currentBeat - 1 is judged; 0.2 s to go gives
		// -0.2 and the upcoming beat, currentBeat.
		var beatIndex = timeError < 0f ? currentBeat : currentBeat - 1;
		
		var beat = FindBeat(beatIndex);
		
		// Only held beats (length above 0) of the pressed colour can start here; taps are judged
		// on release.
		if (beat != null && beat.beatLength > 0 && beat.color == color)
		{
			beatStarted = beat;
			beatStarted.BeatStartCallback();
			
			BeatBarScript.instance.ShowSlide(beat.color);
		}
	}
	
	public void CancelBeat()
	{
		// Abandoning a hold counts as a miss for that beat; it is not removed from the schedule
		// here.
		if (beatStarted != null)
		{
			beatStarted.BeatMissedCallback();
			beatStarted = null;
			
			BeatBarScript.instance.HideSlide();
		}
	}
	
	public void CheckForBeat(DotColour color, int trailLength)
	{
		BeatBarScript.instance.HideSlide();
		
		var waitTime = GetWaitTime();
		var timeError = 0f;
		
		if (timeUntilNextBeat + allowableError >= waitTime && timeUntilNextBeat * 2f > waitTime)
		{
			timeError = waitTime - timeUntilNextBeat;
		}
		else if (timeUntilNextBeat <= allowableError)
		{
			timeError = -timeUntilNextBeat;
		}
		else
		{
			// Off-beat input still scores as a plain trail and ends any hold in progress as a
			// miss.
			ScoreManager.instance.AddNonBeatScore(trailLength);
			
			if (beatStarted != null)
			{
				beatStarted.BeatMissedCallback();
				beatStarted = null;
			}				
			return;
		}
		
		var beatIndex = timeError < 0f ? currentBeat : currentBeat - 1;
		
		if (beatStarted != null)
		{
			// A hold succeeds only when released on its end beat, start index plus length, in its
			// own colour. The score falls linearly with error: 0.15 s against a 0.4 s allowance
			// scores 0.625.
			if (beatStarted.beatCount + beatStarted.beatLength == beatIndex && beatStarted.color == color)
			{
				var beatPercentage = 1.0f - (Mathf.Abs(timeError) / allowableError);
				
				ScoreManager.instance.AddScore(beatPercentage, trailLength);
				
				beatStarted.BeatHitCallback();
				
				if (onBeatHitHandler != null)
				{
					onBeatHitHandler();
				}
				
				BeatBarScript.instance.Explode(beatStarted.color);
				RemoveBeat(beatStarted.beatCount);
			}
			else
			{
				ScoreManager.instance.AddNonBeatScore(trailLength);
				beatStarted.BeatMissedCallback();
			}
			
			beatStarted = null;
		}
		else
		{
			var beat = FindBeat(beatIndex);
			
			// Without a hold, only a tap beat (length 0) of the same colour at the judged index
			// counts.
			if (beat != null && beat.color == color && beat.beatLength == 0)
			{
				var beatPercentage = 1.0f - (Mathf.Abs(timeError) / allowableError);
				
				ScoreManager.instance.AddScore(beatPercentage, trailLength);
				
				beat.BeatHitCallback();
				
				if (onBeatHitHandler != null)
				{
					onBeatHitHandler();
				}
				
				RemoveBeat(beatIndex);
			}
			else
			{
				ScoreManager.instance.AddNonBeatScore(trailLength);
			}
		}
	}
	
	public Beat FindBeat(int beat)
	{
		if (currentBeats.ContainsKey(beat))
		{
			return currentBeats[beat];
		}
		
		return null;
	}
	
	private void RemoveBeat(int beat)
	{
		if (currentBeats.ContainsKey(beat))
		{
			currentBeats.Remove(beat);
		}
	}
	
	private void OnDestroy()
	{
		StopCoroutine("DropTheBeat");
	}
	
	public void SetMusic(MusicClip clip)
	{
		selectedMusic = clip;
	}
	
	public void ClearBeats()
	{
		currentBeats.Clear();
	}
	
	public void StopBeatManager()
	{
		// Start and stop are ignored when already in that state; stopping also rewinds currentBeat
		// to 0 and drops all scheduled beats.
		if (!runBeatManager)
		{
			return;
		}
		
		StopCoroutine("DropTheBeat");
		
		currentBeat = 0;
		timeUntilNextBeat = 0f;
		runBeatManager = false;
		
		ClearBeats();
		
		AudioManager.instance.StopAllMusic();
		
		currentMusicSource = null;
	}
	
	public void StartBeatManager()
	{
		if (runBeatManager)
		{
			return;
		}
		
		currentMusicSource = AudioManager.instance.PlayMusic(selectedMusic);
		
		runBeatManager = true;
		
		StartCoroutine("DropTheBeat");
	}
	
	public void PauseBeatManager()
	{
		AudioManager.instance.PauseAllMusic();
	}
	
	public void ResumeBeatManager()
	{
		AudioManager.instance.ResumeAllMusic();
	}
	
	private IEnumerator DropTheBeat()
	{
		var lastBeatTime = Time.time;
		lastBeatTime += globalOffset;
		
		// lastSample is the sample position of the previous beat and nextSample one beat's length
		// in samples; both start at 0, so the first beat fires on the first pass.
		var lastSample = 0;
		var nextSample = 0;
		
		while (runBeatManager)
		{
			var waitTime = GetWaitTime();
				
			if (currentMusicSource != null)
			{
				// timeSamples going backwards means the music looped, so the last beat's sample moves back
				// by the clip's length and the beat on the loop point still falls.
				if (currentMusicSource.timeSamples - lastSample < 0)
				{
					Debug.Log("LOOP");
					lastSample -= currentMusicSource.clip.samples;
				}
				
				
				if (currentMusicSource.timeSamples - lastSample >= nextSample)
				{
					if (onBeatHandler != null)
					{
						onBeatHandler(currentBeat, waitTime);
					}
					
					currentBeat++;
					
					Beat beat = null;
					
					// After the increment, currentBeat - 2 is the beat before the one that just
					// fired, and no input can reach it any more: when beat 11 fires, a beat still
					// pending at 10 is missed. A hold is missed when its end beat reaches that
					// point, and while a hold runs no other beat is checked.
					if (beatStarted != null && beatStarted.beatCount + beatStarted.beatLength == currentBeat - 2)
					{
						beat = beatStarted;
					}
					else if (beatStarted == null)
					{
						beat = FindBeat(currentBeat - 2);
					}
					
					if (beat != null)
					{
						beat.BeatMissedCallback();
						
						BeatBarScript.instance.HideSlide();
						
						if (onBeatMissedHandler != null)
						{
							onBeatMissedHandler();
						}
						
						beatStarted = null;
						
						ScoreManager.instance.ClearCombo();
						
						RemoveBeat(beat.beatCount);
					}
					
				
					if (currentMusicSource.clip != null)
					{
						
						// diff is how far past the exact beat sample this pass landed; setting
						// lastSample to the exact sample stops that lateness from adding up.
						// Example: a beat due at 22050 seen at 22300 gives diff 250 and lastSample
						// 22050; at 44.1 kHz and 0.5 s, nextSample becomes 22050.
						var diff = currentMusicSource.timeSamples - lastSample - nextSample;
						
						lastSample = currentMusicSource.timeSamples - diff;
						nextSample = (int)(currentMusicSource.clip.frequency * waitTime);
					}
				}
			}
	
			if (currentMusicSource != null && currentMusicSource.clip != null)
			{
				// Seconds from now to the next beat's sample, read by the input checks.
				timeUntilNextBeat = (float)(lastSample + nextSample - currentMusicSource.timeSamples) / currentMusicSource.clip.frequency;
			}
	

			
			if (beatStarted != null)
			{
				GridController.instance.SetGridColour(beatStarted.color);
			}
			else
			{
				// Without a hold, the grid takes the colour of the first scheduled beat among the
				// next six, or None when there is none.
				for (int i = currentBeat; i < currentBeat + 6; i ++)
				{
					var nextBeat = FindBeat(i);

					if (nextBeat != null)
					{
						GridController.instance.SetGridColour(nextBeat.color);
						break;
					}
					else
					{
						if (i == currentBeat + 5)
						{
							GridController.instance.SetGridColour(DotColour.None);
						}
					}
				}
			}
			
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	private void SquarePowerHandler(bool active)
	{
		if (active)
		{
			// Square power drops the hold and every scheduled beat; BeatBarScript schedules no new
			// ones while power remains.
			beatStarted = null;
			currentBeats.Clear();
		}
	}
	
	public float GetWaitTime()
	{
		// Seconds per beat: 120 BPM gives 0.5.
		return 60f / currentBpm;
	}
}
