/*
 * Plays music, sound effects and announcer lines chosen by enum, loading each clip from Resources
 * on first use and caching it per kind. Each play adds a new AudioSource component, records it in
 * a tracking list and starts a cleanup coroutine. That coroutine waits for the source to finish,
 * drops it from the list, destroys it and calls the matching static end delegate. Mute flags apply
 * at creation: muted music still plays silently, while muted sound or announcer requests create
 * nothing. Awake sets the shared instance and the caches, so other scripts should use it only
 * after Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AudioManager : MonoBehaviour
{
	private static AudioManager sharedInstance;

	public static AudioManager instance
	{
		get { return sharedInstance; }
	}

	/// <summary>
	/// These flags are read only when a source is created; changing them leaves playing sources
	/// untouched.
	/// </summary>
	public bool musicOn {get; private set;}
	public bool soundOn { get; private set; }

    public bool announcerOn { get; private set; }

	public delegate void EndOfMusicDelegate(MusicClip iMusicClip);
	/// <summary>
	/// The three static end delegates are invoked by the cleanup coroutines after a finished source
	/// is destroyed, with the clip's enum; null means no subscriber.
	/// </summary>
	public static EndOfMusicDelegate endOfMusicDelegate;

	public delegate void EndOfSoundDelegate(SoundClip iSoundClip);
	public static EndOfSoundDelegate endOfSoundDelegate;

	public delegate void EndOfAnnouncerDelegate(AnnouncerClip iSoundClip);
	public static EndOfAnnouncerDelegate endOfAnnouncerDelegate;
	
	/// <summary>
	/// Live sources: music ones go in allMusic, while sound and announcer ones share allSound,
	/// which no method here pauses or stops.
	/// </summary>
	protected List<AudioSource> allMusic;
	protected List<AudioSource> allSound;
	
	/// <summary>
	/// Caches per enum; a failed load caches null too, so that clip is never retried and every play
	/// of it returns null.
	/// </summary>
	protected Dictionary <MusicClip, AudioClip> preloadedMusicClips;
	protected Dictionary <SoundClip, AudioClip> preloadedSoundClips;
    protected Dictionary <AnnouncerClip, AudioClip> preloadedAnnouncerClips;

    protected float AS_MAX_DISTANCE = 50.0f;
	protected AudioRolloffMode AS_ROLL_TYPE = AudioRolloffMode.Linear;
	
	void Awake ()
	{
		// A later AudioManager's Awake replaces this reference.
		sharedInstance = this; //In case we need to refer to self
		allMusic = new List<AudioSource>();
		allSound = new List<AudioSource>();
		
		preloadedMusicClips = new Dictionary<MusicClip, AudioClip>();
		preloadedSoundClips = new Dictionary<SoundClip, AudioClip>();
		preloadedAnnouncerClips = new Dictionary<AnnouncerClip, AudioClip>();

        musicOn = true;	//Set to true by default, if anything else happens it will alert us accordingly
		soundOn = true;
		announcerOn = true;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void MuteMusic()
	{
		musicOn = false;
	}
	
	public void MuteSound()
	{
		soundOn = false;
	}
	
	public void MuteAnnouncer()
	{
		announcerOn = false;
	}
	
	public void UnmuteMusic()
	{
		musicOn = true;
	}
	
	public void UnmuteSound()
	{
		soundOn = true;
	}
	
	public void UnmuteAnnouncer()
	{
		announcerOn = true;
	}
	
	public AudioSource PlayMusic(MusicClip iMusicClip)
	{
		// Defaults: on the manager object, full volume, looping.
		return PlayMusic( iMusicClip, null, 1.0f, true);
	}
	
	public AudioSource PlayMusic(MusicClip iMusicClip, GameObject iParent, float iVolume, bool iLoopable)
	{
		AudioClip newClip = LoadMusicFromEnum(iMusicClip);
		if(newClip == null)
			return null;
		
		AudioSource aSource;
		
		//If we don't have a parent gameobject, go ahead and attach it to the audiomanager
		if(iParent == null)
			aSource = gameObject.AddComponent<AudioSource>();
		else
			aSource = iParent.AddComponent<AudioSource>();
		
		aSource.clip = newClip;
		aSource.volume = iVolume;
		aSource.loop = iLoopable;
		
		aSource.maxDistance = AS_MAX_DISTANCE;
		aSource.rolloffMode = AS_ROLL_TYPE;
		
		// Muted music still plays silently and is tracked, and UnmuteMusic does not clear this
		// flag on it.
		if(!musicOn)
			aSource.mute = true;
		
		aSource.Play();
		
		allMusic.Add(aSource);
		
		// The coroutine runs on the manager even when the source sits on iParent.
		StartCoroutine(CleanUpMusicEnum(aSource, iMusicClip));
		
		return aSource;
	}
	
	IEnumerator FadeMusicIn(AudioSource iSource)
	{
		yield return new WaitForSeconds(1.0f);
	}
	
	public void PauseAllMusic()
	{
		foreach(AudioSource source in allMusic)
		{
			source.Pause();
		}
	}
	
	public void ResumeAllMusic()
	{
		foreach(AudioSource source in allMusic)
		{
			source.Play();
		}
	}
	
	public void StopAllMusic()
	{
		// Stop rewinds to time 0, which lets the cleanup coroutines remove and destroy these
		// sources on a later frame.
		foreach(AudioSource source in allMusic)
		{
			source.Stop();
		}
	}
	
	public AudioSource PlaySound(SoundClip iSoundClip)
	{
		return PlaySound( iSoundClip, null, 1.0f, false);
	}
	
	public AudioSource PlaySound(SoundClip iSoundClip, bool loop)
	{
		return PlaySound( iSoundClip, null, 1.0f, loop);
	}
	
	public AudioSource PlaySound(SoundClip iSoundClip, GameObject iParent, float iVolume, bool iLoopable)
	{
		// With sound off nothing is created and callers get null.
		if (!soundOn) return null;

		AudioClip newClip = LoadSoundFromEnum(iSoundClip);
		if(newClip == null)
			return null;
		
		AudioSource aSource;
		
		//If we don't have a parent gameobject, go ahead and attach it to the audiomanager
		if(iParent == null)
			aSource = gameObject.AddComponent<AudioSource>();
		else
			aSource = iParent.AddComponent<AudioSource>();
		
		aSource.clip = newClip;
		aSource.volume = iVolume;
		aSource.loop = iLoopable;
		
		aSource.maxDistance = AS_MAX_DISTANCE;
		aSource.rolloffMode = AS_ROLL_TYPE;
		aSource.Play();
		
		allSound.Add(aSource);
		
		StartCoroutine(CleanUpSoundEnum(aSource, iSoundClip));
		
		return aSource;
	}

    public AudioSource PlayAnnouncer(AnnouncerClip iSoundClip)
    {
		return PlayAnnouncer(iSoundClip, null, 1.0f, false);
	}
	
	public AudioSource PlayAnnouncer(AnnouncerClip iSoundClip, GameObject iParent, float iVolume, bool iLoopable)
	{
		if (!announcerOn) return null;

		// Overload resolution picks the AnnouncerClip loader, which reads from Audio/Announcer.
		AudioClip newClip = LoadSoundFromEnum(iSoundClip);
		if(newClip == null)
			return null;
		
		AudioSource aSource;
		
		//If we don't have a parent gameobject, go ahead and attach it to the audiomanager
		if(iParent == null)
			aSource = gameObject.AddComponent<AudioSource>();
		else
			aSource = iParent.AddComponent<AudioSource>();
		
		aSource.clip = newClip;
		aSource.volume = iVolume;
		aSource.loop = iLoopable;
		
		aSource.maxDistance = AS_MAX_DISTANCE;
		aSource.rolloffMode = AS_ROLL_TYPE;
		aSource.Play();
		
		allSound.Add(aSource);
		
		StartCoroutine(CleanUpAnnouncerEnum(aSource, iSoundClip));
		
		return aSource;
	}
	
	protected AudioClip LoadMusicFromEnum(MusicClip iMusicClip)
	{
		AudioClip tClip = null;
		if(preloadedMusicClips.ContainsKey(iMusicClip))
		{
			tClip = preloadedMusicClips[iMusicClip];
		}
		else
		{
			// The path is the enum name under the folder, e.g. MusicClip.Boogaloo loads
			// Audio/Music/Boogaloo.
			tClip = Resources.Load("Audio/Music/"+iMusicClip.ToString()) as AudioClip;
			preloadedMusicClips.Add(iMusicClip, tClip);
		}
		return tClip;
	}
	
	protected AudioClip LoadSoundFromEnum(SoundClip iSoundClip)
	{
		AudioClip tClip = null;
		if(preloadedSoundClips.ContainsKey(iSoundClip))
		{
			tClip = preloadedSoundClips[iSoundClip];
		}
		else
		{
			//Attempt to Resources.Load the sound clip
			tClip = Resources.Load("Audio/Sounds/"+iSoundClip.ToString()) as AudioClip;
			preloadedSoundClips.Add(iSoundClip, tClip);
		}
		return tClip;
	}
	
	protected AudioClip LoadSoundFromEnum(AnnouncerClip iSoundClip)
	{
		AudioClip tClip = null;
		if(preloadedAnnouncerClips.ContainsKey(iSoundClip))
		{
			tClip = preloadedAnnouncerClips[iSoundClip];
		}
		else
		{
			tClip = Resources.Load("Audio/Announcer/"+iSoundClip.ToString()) as AudioClip;
			preloadedAnnouncerClips.Add(iSoundClip, tClip);
		}
		return tClip;
	}
	
	protected IEnumerator CleanUpMusicEnum(AudioSource iAudioSource, MusicClip iMusicClip)
	{
		do
		{
			yield return null;
		}while(iAudioSource.isPlaying || iAudioSource.time != 0);

		if (allMusic.Contains(iAudioSource))
		{
			allMusic.Remove(iAudioSource);
		}

		if (iAudioSource != null)
		{
			Destroy(iAudioSource);
		}
		
		if(endOfMusicDelegate != null)
			endOfMusicDelegate(iMusicClip);
	}
	
	protected IEnumerator CleanUpSoundEnum(AudioSource iAudioSource, SoundClip iSoundClip)
	{
		do
		{
			yield return null;
		}while(iAudioSource.isPlaying || iAudioSource.time != 0);

		if (allSound.Contains(iAudioSource))
		{
			allSound.Remove(iAudioSource);
		}
		
		if (iAudioSource != null)
		{
			Destroy(iAudioSource);
		}
		
		if(endOfSoundDelegate != null)
			endOfSoundDelegate(iSoundClip);
	}
	
	protected IEnumerator CleanUpAnnouncerEnum(AudioSource iAudioSource, AnnouncerClip iSoundClip)
	{
		do
		{
			yield return null;
		}while(iAudioSource.isPlaying || iAudioSource.time != 0);

		if (allSound.Contains(iAudioSource))
		{
			allSound.Remove(iAudioSource);
		}

		if (iAudioSource != null)
		{
			Destroy(iAudioSource);
		}
		
		if(endOfAnnouncerDelegate != null)
			endOfAnnouncerDelegate(iSoundClip);
	}
}
