/*
 * Spawns a beat bar line on every beat and decides which of those lines carry a beat: it pulls
 * beats from BeatScheduler, colours the line and registers the beat with BeatsManager six beats
 * ahead, matching the six beats each line takes to reach the trigger point. It also plays the
 * slide particles while a held beat is in progress and a coloured burst at the trigger on a hit.
 */
using UnityEngine;

public class BeatBarScript : MonoBehaviour 
{
	public static BeatBarScript instance 
	{
		get;
		private set;
	}
	
	public GameObject beatBarLinePrefab;
	public Transform beatBarLineSpawnPoint;
	public ParticleSystem slidePS;
	public ParticleSystem explodePS;
	public GameObject lines;
	public Transform beatTriggerPosition;
	public tk2dButton pauseButton;
	
	/// <summary>
	/// Lines still to spawn before the scheduler is asked again; counts down once per beat.
	/// </summary>
	private int nextBeat;
	public int maxBeatLength = 5;
	private int beatsAhead = 6;
	
	private Color redColor = new Color(255f/255f, 8f/255f, 8f/255f);
	private Color blueColor = new Color(16f/255f, 185f/255f, 255f/255f);
	private Color greenColor = new Color(33f/255, 255f/255f, 16f/255f);
	private Color purpleColor = new Color(235f/255f, 16f/255f, 255f/255f);
	
	private void Awake() 
	{
		instance = this;
	}
	
	private void Start()
	{
		BeatsManager.instance.onBeatHandler += OnBeat;
		
		pauseButton.ButtonPressedEvent += PauseButtonHandler;
		
		slidePS.Stop();
	}
	
	private void PauseButtonHandler(tk2dButton source)
	{
		GameController.instance.ShowPauseMenu();
	}
	
	private void OnBeat(int currentBeat, float timeUntilNextBeat)
	{
		var obj = Instantiate(beatBarLinePrefab, beatBarLineSpawnPoint.position, Quaternion.identity) as GameObject;
		obj.transform.parent = lines.transform;
		
		var beatBarLine = obj.GetComponent<BeatBarLineScript>();
		beatBarLine.SetMoveSpeed(beatTriggerPosition.position, beatsAhead);
		
		// Example: a beat of length 2 sets nextBeat to 3, which the decrement below makes 2; the
		// next two lines stay plain to cover the hold and the third asks for a new beat. A
		// length-0 beat lets the very next line ask.
		if (nextBeat <= 0)
		{
			var beatInfo = BeatScheduler.instance.GetNextBeat();
			
			if (beatInfo != null)
			{
				// While square power remains, beats are neither shown nor scheduled, but their
				// length still advances nextBeat.
				if (beatInfo.beatColour != DotColour.None && SquarePowerScript.instance.squarePowerRemaining <= 0)
				{
					beatBarLine.SetDotColourAndLength(beatInfo.beatColour, beatInfo.beatLength);
					BeatsManager.instance.ScheduleBeat(beatsAhead, beatInfo.beatColour, beatInfo.beatLength, beatBarLine);
				}
				
				nextBeat = beatInfo.beatLength + 1;
			}
		}

		nextBeat--;
	}
	
	#region Trail Effects
	public void ShowSlide(DotColour color)
	{
		// DotColour.None matches no case and keeps the previous start colour.
		switch (color)
		{
			case DotColour.Blue: 
				slidePS.startColor = blueColor;
				break;
			
			case DotColour.Green:
				slidePS.startColor = greenColor;
				break;
				
			case DotColour.Purple:
				slidePS.startColor = purpleColor;
				break;
				
			case DotColour.Red:
				slidePS.startColor = redColor;
				break;
		}
		
		slidePS.Play();	
	}
	
	public void HideSlide()
	{
		slidePS.Stop();
	}
	
	public void Explode(DotColour color)
	{
		var particleSystem = Instantiate(explodePS, beatTriggerPosition.position, Quaternion.identity) as ParticleSystem;
		
		// The burst is nudged 0.2 right of the trigger, brought to z -1 and turned 180 degrees
		// about y; a None colour leaves it clear.
		particleSystem.gameObject.transform.position = new Vector3(particleSystem.transform.position.x + 0.2f, particleSystem.transform.position.y, -1.0f);
		particleSystem.gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
		
		var trailColor = Color.clear;
		
		switch (color)
		{
			case DotColour.Blue: 
				trailColor = blueColor;
				break;
			
			case DotColour.Green:
				trailColor = greenColor;
				break;
				
			case DotColour.Purple:
				trailColor = purpleColor;
				break;
				
			case DotColour.Red:
				trailColor = redColor;
				break;
		}
		
		particleSystem.startColor = trailColor;
		particleSystem.Play();
	}
	#endregion
}
