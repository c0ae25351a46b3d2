/*
 * Turns microphone input into a loudness level for scream mode. On play it records the default
 * microphone into a looping clip played through the AudioSource, and Update samples that output
 * about 60 times a second into the static Volume. The threshold queries are static, so any code
 * can check them without a reference to this component. Game over, app pause and a failed start
 * all go through Stop, which releases the device and zeroes Volume.
 */
using System.Collections;
using System.Text;
using Crystal;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Scream : MonoBehaviour
{
	private AudioSource AudSrc;

	private const string DefaultMic = null;
	/// <summary>
	/// Shared by all instances and read by the static queries; reset to zero by Stop.
	/// </summary>
	private static float Volume;
	private static float Sensitivity = 1.0f;
	private const float BaseSensitivity = 1.0f;
	private const float ThresholdSlow = 0.01f;
	private const float ThresholdNormal = 0.05f;
	
	private float Counter;
	private const float CycleTime = 0.016666668f; // Runs at 60 times/sec

	public static bool IsRecording { get; private set; }

	private void Awake()
	{
		Init();
	}

	private void OnEnable()
	{
		EventManager.OnPlay += Activate;
		EventManager.OnGameOver += Deactivate;
	}

	private void OnDisable()
	{
		EventManager.OnPlay -= Activate;
		EventManager.OnGameOver -= Deactivate;
	}

	private void Activate()
	{
		if (Settings.Mode == GameMode.Scream)
		{
			StartCoroutine(Record());
		}
	}

	private void Deactivate()
	{
		if (Settings.Mode == GameMode.Scream)
		{
			Stop();
		}
	}

	private void Update()
	{
		if (IsRecording)
		{
			// The counter must pass CycleTime before a sample is taken; the sampling frame resets
			// it without adding that frame's time.
			if (Counter > CycleTime)
			{
				Volume = GetAvgVol() * Sensitivity;
				Counter = 0.0f;
			}
			else
			{
				Counter += Time.deltaTime;
			}
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// The microphone is released while the app is paused during scream gameplay and restarted
		// on resume.
		if (Settings.Mode == GameMode.Scream && Settings.IsGameplay)
		{
			if (pause)
			{
				Stop();
			}
			else
			{
				StartCoroutine(Record());
			}
		}
	}

	private void Init()
	{
		Scan();

		AudSrc = GetComponent<AudioSource>();
		AudSrc.loop = true;
	}

	private static void Scan()
	{
		var log = new LogWrap(LogCat.Game);
		log.Append("Detected microphones: ");
		for (int i = 0; i < Microphone.devices.Length; i++)
		{
			if (i > 0) { log.Append(", "); }
			log.Append(Microphone.devices[i]);
		}
		log.Output();
	}

	public static bool IsSupported()
	{
		return Microphone.devices.Length > 0;
	}

	private IEnumerator Record()
	{
		if (IsSupported() && !IsRecording)
		{
			// Set before the wait, so a second Record call during startup stops at the guard.
			IsRecording = true;

			// A null device name selects the default microphone; the 10-second clip at 44100 Hz
			// loops as it records.
			AudSrc.clip = Microphone.Start(DefaultMic, true, 10, 44100);

			var elapsed = 0f;
			const float timeout = 3f;
			// Waits for the first recorded samples, giving up after 3 seconds of frame time. The
			// loop only exits early once samples arrive, so elapsed below timeout means recording
			// began.
			while (Microphone.GetPosition(DefaultMic) <= 0 && elapsed < timeout)
			{
				yield return null;
				elapsed += Time.deltaTime;
			}

			if (elapsed < timeout)
			{
				AudSrc.Play();
			}
			else
			{
				Stop();
			}
		}
	}

	private void Stop()
	{
		if (IsSupported() && IsRecording)
		{
			Microphone.End(DefaultMic);
			AudSrc.Stop();
			// The clip comes from Microphone.Start, so it is destroyed here instead of being left
			// behind on each restart.
			Destroy(AudSrc.clip);
			AudSrc.clip = null;
			Volume = 0f;
			IsRecording = false;
		}
	}

	private float GetAvgVol()
	{
		const int qSamples = 256;  // keep in power of 2
		var data = new float[qSamples];
		var a = 0f;

		AudSrc.GetOutputData(data, 0);

		foreach (float s in data)
		{
			a += Mathf.Abs(s);
		}

		// Mean absolute amplitude of 256 output samples from channel 0, later scaled by
		// Sensitivity.
		return a / qSamples;
	}

	public static bool IsAboveThreshold()
	{
		return Volume >= ThresholdSlow;
	}

	public static bool IsSlow()
	{
		// With Sensitivity 1, a mean of 0.03 is slow and 0.05 or more is normal; below 0.01
		// neither holds.
		return Volume >= ThresholdSlow && Volume < ThresholdNormal;
	}

	public static bool IsNormal()
	{
		return Volume >= ThresholdNormal;
	}
	
	public static void SetSensitivity(float mult)
	{
		// A mult of 2 doubles later readings, so a raw mean of 0.03 becomes 0.06 and counts as
		// normal.
		Sensitivity = BaseSensitivity * mult;
	}
	
	public static string GetInfo()
	{
		var sb = new StringBuilder();

		sb.Append("IsRec=");
		sb.Append(IsRecording);
		sb.Append("\nSensitivity=");
		sb.Append(Sensitivity);
		sb.Append("\nVolume=");
		sb.Append(Volume);
		sb.Append("\nThrSlow=");
		sb.Append(ThresholdSlow);
		sb.Append(" ThrNorm=");
		sb.Append(ThresholdNormal);
		sb.Append("\nPos=");
		sb.Append(Microphone.GetPosition(DefaultMic));

		return sb.ToString();
	}
}
