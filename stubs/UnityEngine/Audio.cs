// Stand-in for Unity's audio: an AudioSource plays its clip along the frame clock, and at the clip's end
// stops and rewinds unless it loops. Each Play is printed with the clip's name; nothing is heard.
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Linear
	}

	public class AudioClip : Object
	{
		public int frequency { get; internal set; }
		public int samples { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;

		double sample;
		bool paused;

		public bool isPlaying { get; private set; }

		public float time
		{
			get { return clip == null ? 0f : (float)(sample / clip.frequency); }
		}

		public int timeSamples
		{
			get { return (int)sample; }
		}

		// A paused source resumes; any other starts from the beginning.
		public void Play()
		{
			if (!paused)
			{
				sample = 0;
			}
			paused = false;
			isPlaying = true;
			Debug.Print("play " + clip.name);
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		public void Stop()
		{
			paused = false;
			isPlaying = false;
			sample = 0;
		}

		internal void Advance(float seconds)
		{
			if (!isPlaying)
			{
				return;
			}
			sample += seconds * (double)clip.frequency;
			if (sample >= clip.samples)
			{
				if (loop)
				{
					sample %= clip.samples;
				}
				else
				{
					Stop();
				}
			}
		}
	}
}
