/*
 * Drives one moving line on the beat bar: it slides left at a speed set so it reaches the trigger
 * point after a given number of beats, shows a coloured dot and, for held beats, a second dot
 * joined by a stretched line, and reacts to hit, miss and beat events. It subscribes to the beat
 * and square-power events in Start and unsubscribes in OnDestroy, since both senders are
 * singletons that outlive the line. SetMoveSpeed must run before SetDotColourAndLength, which
 * reuses the distance and beat count it stores.
 */
using UnityEngine;

public class BeatBarLineScript : MonoBehaviour 
{
	public tk2dSprite dotImage;
	public tk2dSprite dotImage2;
	public tk2dSlicedSprite lineAcrossImage;
	public tk2dSprite lineImage;
	
	/// <summary>
	/// Beat count given to SetMoveSpeed; used to split the travel distance into per-beat lengths.
	/// </summary>
	private int beatsToMove;
	private Vector3 moveSpeed = new Vector3(-1f, 0f, 0f);
	private Vector3 distance = Vector3.zero;
	private AudioSource beatSound;
	private DotColour beatColour;
	
	private void Start()
	{
		SquarePowerScript.instance.onSquarePowerChange += SquarePowerHandler;
		BeatsManager.instance.onBeatHandler += OnBeat;
	}
	
	private void Update()
	{
		gameObject.transform.position += moveSpeed * Time.deltaTime; 
		
		// The line removes itself once its second dot has passed x = -7 or the beat manager has
		// stopped, so leftover lines go when a run ends.
		if (dotImage2.gameObject.transform.position.x < -7f || !BeatsManager.instance.runBeatManager)
		{
			Destroy(gameObject);
		}
	}
	
	private void OnDestroy()
	{
		SquarePowerScript.instance.onSquarePowerChange -= SquarePowerHandler;
		BeatsManager.instance.onBeatHandler -= OnBeat;
		
		// Stops any colour sound started by ShowHitBeatStart so it does not keep playing after the
		// line is gone.
		if (beatSound != null)
		{
			beatSound.Stop();
		}
	}
	
	public void SetDotColourAndLength(DotColour color, int beatLength)
	{	
		beatColour = color;
		
		if (dotImage != null && lineImage != null)
		{
			if (color != DotColour.None)
			{
				dotImage.SetSprite("DotImage" + color.ToString());
				lineImage.SetSprite("BeatBarLine");
				
				if (beatLength > 0 && dotImage2 != null && lineAcrossImage != null)
				{
					// Example: distance.x of 6 over 6 beats gives 1 unit per beat, so a beat
					// length of 2 puts the second dot 2 units along, centres the joining line at 1
					// and sets its y scale to 2.
					var distanceOfOneBeat = distance.x / beatsToMove;
					var lineLength = distanceOfOneBeat * beatLength;
					
					dotImage2.gameObject.SetActive(true);
					dotImage2.SetSprite("DotImage" + color.ToString());
					dotImage2.transform.localPosition = new Vector3(lineLength, dotImage2.transform.localPosition.y, dotImage2.transform.localPosition.z);
				
					lineAcrossImage.gameObject.SetActive(true);
					lineAcrossImage.transform.localPosition = new Vector3(lineLength * 0.5f, lineAcrossImage.transform.localPosition.y, lineAcrossImage.transform.localPosition.z);
					lineAcrossImage.transform.localScale = new Vector3(1f, lineLength, 1f);
				}
			}
			else
			{
				dotImage.SetSprite("_DefaultNone");
				lineImage.SetSprite("BeatBarLineUnlit");
			}
		}
	}
	
	public void SetMoveSpeed(Vector3 finishPos, int beatsToMove)
	{
		var secondsPerBeat = BeatsManager.instance.GetWaitTime();
		
		this.beatsToMove = beatsToMove;		
		distance = gameObject.transform.position - finishPos;
		
		// The speed makes the line cover the horizontal gap in exactly beatsToMove beats: at 120
		// BPM a beat is 0.5 s, so 6 beats take 3 s and a 6-unit gap gives 2 units per second.
		var estimatedTimeForBeatToArrive =  beatsToMove * secondsPerBeat;
		var speed = Mathf.Abs(distance.x) / estimatedTimeForBeatToArrive;
		
		moveSpeed = new Vector3(-speed, 0f, 0f);
	}
	
	#region Hit/Miss
	public void ShowMissedBeat()
	{
		AnnouncerController.instance.Encourage();
		RockBarScript.instance.AddRockage(-10);
		
		if (dotImage.gameObject.activeSelf)
		{
			GHTool.SetGreyOutColor(dotImage);
		}
		
		if (dotImage2.gameObject.activeSelf)
		{
			GHTool.SetGreyOutColor(dotImage2);
		}
		
		if (lineAcrossImage.gameObject.activeSelf)
		{
			GHTool.SetGreyOutColor(lineAcrossImage);
		}
		
		if (beatSound != null)
		{
			beatSound.Stop();
		}
	
		AudioManager.instance.PlaySound(SoundClip.SoundMiss);
	}
	
	public void ShowHitBeatStart()
	{
		// The clip is looked up by name, "Sound" plus the colour, and kept so the hit, miss and
		// destroy paths can stop it.
		beatSound = AudioManager.instance.PlaySound((SoundClip)System.Enum.Parse(typeof(SoundClip), "Sound" + beatColour.ToString()), true);
	}
	
	public void ShowHitBeat()
	{
		// About half of hits call out the beat colour; the rest play a pump-up line.
		if (Random.value > 0.5)
		{
			AnnouncerController.instance.PlayBeatColour(beatColour);
		}
		else
		{
			AnnouncerController.instance.PumpUp();	
		}
		
		RockBarScript.instance.AddRockage(10);
		
		if (beatSound != null)
		{
			beatSound.Stop();
		}
	}
	#endregion
	
	private void OnBeat(int currentBeat, float timeUntilNextBeat)
	{
		if (dotImage != null)
		{
			// Each beat pops the dot to 1.25 scale and eases it back to 1 over 0.125 s, so it
			// pulses in time.
			dotImage.gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			GHTool.ScaleTo(dotImage.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 0.125f);
		}
		
		if (dotImage2 != null)
		{
			dotImage2.gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			GHTool.ScaleTo(dotImage2.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 0.125f);
		}
	}
	
	private void SquarePowerHandler(bool active)
	{
		// The active flag is ignored: on any square-power change the line goes unlit and hides its
		// held-beat parts.
		if (dotImage != null && lineImage != null)
		{
			dotImage.SetSprite("_DefaultNone");
			lineImage.SetSprite("BeatBarLineUnlit");
			
			dotImage2.gameObject.SetActive(false);
			lineAcrossImage.gameObject.SetActive(false);
		}
	}
}
