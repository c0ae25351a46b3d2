// Stand-in for Unity's audio classes (AudioSource, AudioClip, AudioListener, AudioSettings, Microphone): nothing is heard; sources keep what is set on them and the microphone reports the level a test sets.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public class AudioClip : Object
	{
		public int samples { get; internal set; }
		public int frequency { get; internal set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		/// <summary>The microphone device recording into this clip (null for other clips).</summary>
		internal string MicDevice;
	}

	/// <summary>Nothing is heard: isPlaying is what Play, Stop, Pause and UnPause last made it (a clip does not run out).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float time { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float spatialBlend { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		[field: NonSerialized] public bool isPlaying { get; private set; }
		[NonSerialized] private bool Paused;

		/// <summary>The DSP time the last PlayScheduled asked for.</summary>
		public double ScheduledTime { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			Paused = false;
		}

		public void PlayDelayed(float delay)
		{
			Play();
		}

		public void PlayScheduled(double time)
		{
			ScheduledTime = time;
			Play();
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public void Stop()
		{
			isPlaying = false;
			Paused = false;
			time = 0f;
		}

		public void Pause()
		{
			if (isPlaying)
			{
				Paused = true;
				isPlaying = false;
			}
		}

		public void UnPause()
		{
			if (Paused)
			{
				isPlaying = true;
				Paused = false;
			}
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}

		/// <summary>Samples being played: the microphone level for a playing microphone clip, silence otherwise.</summary>
		public void GetOutputData(float[] samples, int channel)
		{
			float level = 0f;
			if (isPlaying && clip != null && clip.MicDevice != null && Microphone.IsRecording(clip.MicDevice))
			{
				level = Microphone.Level;
			}
			for (int i = 0; i < samples.Length; i++)
			{
				samples[i] = level;
			}
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public static class AudioSettings
	{
		/// <summary>Seconds of audio processed so far: follows the engine stand-in's real-time clock.</summary>
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
	}

	/// <summary>One fake device; a test sets the input level with <see cref="Level"/>.</summary>
	public static class Microphone
	{
		/// <summary>Amplitude (0..1) a playing microphone clip reports through AudioSource.GetOutputData.</summary>
		public static float Level;

		public static string[] devices { get; set; } = { "Microphone" };

		private static string RecDevice;
		private static AudioClip RecClip;
		private static float RecStart;

		private static string Resolve(string deviceName)
		{
			if (string.IsNullOrEmpty(deviceName))
			{
				return devices.Length > 0 ? devices[0] : null;
			}
			return Array.IndexOf(devices, deviceName) >= 0 ? deviceName : null;
		}

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			string device = Resolve(deviceName);
			if (device == null)
			{
				Debug.LogError("Microphone device not found: " + deviceName);
				return null;
			}
			RecDevice = device;
			RecStart = Time.realtimeSinceStartup;
			RecClip = new AudioClip();
			RecClip.name = "Microphone";
			RecClip.frequency = frequency;
			RecClip.samples = lengthSec * frequency;
			RecClip.MicDevice = device;
			return RecClip;
		}

		public static void End(string deviceName)
		{
			if (RecDevice != null && Resolve(deviceName) == RecDevice)
			{
				RecDevice = null;
				RecClip = null;
			}
		}

		public static bool IsRecording(string deviceName)
		{
			return RecDevice != null && Resolve(deviceName) == RecDevice;
		}

		/// <summary>Sample position in the looping recording buffer, from the time since Start.</summary>
		public static int GetPosition(string deviceName)
		{
			if (!IsRecording(deviceName) || RecClip.samples <= 0)
			{
				return 0;
			}
			long pos = (long)((Time.realtimeSinceStartup - RecStart) * RecClip.frequency);
			return (int)(pos % RecClip.samples);
		}
	}
}
