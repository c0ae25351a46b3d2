// Stand-in for Unity's UnityEngine.Audio mixer (AudioMixer, AudioMixerGroup): the mixer keeps the exposed parameter
// values set on it so they can be read back; no sound is mixed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private Dictionary<string, float> Parameters = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			Parameters[name] = value;
			return true;
		}
	}

	public class AudioMixerGroup : Object
	{
	}
}
