// Stand-in for the Unity engine: sound. There is no speaker: a source that plays prints its clip's
// name. The microphone records from the WAV file named by MIC_WAV (looped), or silence without it.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return (float)samples / frequency; } }
		internal float[] source;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}

		/// <summary>Reads the samples from the offset on; a recorded clip reads them from its file, looped.</summary>
		public bool GetData(float[] data, int offsetSamples)
		{
			for (int i = 0; i < data.Length; i++)
				data[i] = source == null || source.Length == 0 ? 0 : source[(offsetSamples + i) % source.Length];
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		public void Play() { Console.WriteLine("Sound: " + (clip == null ? "none" : clip.name)); }

		internal override string Describe()
		{
			return "audio " + (clip == null ? "none" : clip.name) + " volume " + Show.F(volume) + (loop ? " loop" : "");
		}
	}

	public static class Microphone
	{
		static AudioClip _clip;
		static float _startTime;

		public static string[] devices { get { return new[] { "Stand-in microphone" }; } }

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			_clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			string path = Environment.GetEnvironmentVariable("MIC_WAV");
			if (!string.IsNullOrEmpty(path))
				_clip.source = ReadWav(path);
			_startTime = Time.time;
			return _clip;
		}

		/// <summary>The sample being recorded now: the frames' time since Start at the clip's frequency.</summary>
		public static int GetPosition(string deviceName)
		{
			return _clip == null ? 0 : (int)((Time.time - _startTime) * _clip.frequency) % _clip.samples;
		}

		/// <summary>The first channel of a 16-bit PCM WAV file, as samples from -1 to 1.</summary>
		static float[] ReadWav(string path)
		{
			byte[] b = File.ReadAllBytes(path);
			int channels = 1;
			for (int pos = 12; pos + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, pos, 4);
				int size = BitConverter.ToInt32(b, pos + 4);
				if (id == "fmt ")
					channels = BitConverter.ToInt16(b, pos + 10);
				if (id == "data")
				{
					float[] samples = new float[Math.Min(size, b.Length - pos - 8) / 2 / channels];
					for (int i = 0; i < samples.Length; i++)
						samples[i] = BitConverter.ToInt16(b, pos + 8 + i * 2 * channels) / 32768f;
					return samples;
				}
				pos += 8 + size + (size & 1);
			}
			return new float[0];
		}
	}
}
