// Stand-in for Unity's Time, Debug, Resources (.txt as TextAsset, .wav as AudioClip read from its header),
// TextAsset and ParticleSystem (which keeps its colour and whether it plays; nothing is drawn).
// Debug.Log and Debug.LogError print to the console with the game time.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Print(message.ToString());
		}

		public static void LogError(object message)
		{
			Print("error: " + message);
		}

		internal static void Print(string line)
		{
			Console.WriteLine(FormattableString.Invariant($"[{Time.time,7:0.000}] {line}"));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// Looks under Resources/ beside the program, by path without the extension.
		public static Object Load(string path)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			var name = Path.GetFileName(path);
			if (File.Exists(file + ".txt"))
			{
				return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			}
			if (File.Exists(file + ".wav"))
			{
				return LoadWav(name, File.ReadAllBytes(file + ".wav"));
			}
			return null;
		}

		static AudioClip LoadWav(string name, byte[] data)
		{
			int channels = 1, bits = 8, frequency = 0, dataSize = 0;
			for (int at = 12; at + 8 <= data.Length; at += 8 + BitConverter.ToInt32(data, at + 4))
			{
				var chunk = Encoding.ASCII.GetString(data, at, 4);
				if (chunk == "fmt ")
				{
					channels = BitConverter.ToInt16(data, at + 10);
					frequency = BitConverter.ToInt32(data, at + 12);
					bits = BitConverter.ToInt16(data, at + 22);
				}
				else if (chunk == "data")
				{
					dataSize = BitConverter.ToInt32(data, at + 4);
				}
			}
			return new AudioClip { name = name, frequency = frequency, samples = dataSize / (channels * bits / 8) };
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
