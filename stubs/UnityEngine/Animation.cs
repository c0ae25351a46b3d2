// Stand-in for Unity's Animator, RuntimeAnimatorController, AnimatorStateInfo and Animation: nothing animates; parameters keep the values set and read back, the current state is the one last played.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		CullUpdateTransforms = 1,
		CullCompletely = 2
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(int hash)
		{
			shortNameHash = hash;
		}

		public int shortNameHash { get; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] private Dictionary<int, object> Params = new Dictionary<int, object>();
		[NonSerialized] private int StateHash;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }

		/// <summary>The name hash Unity uses: CRC-32 of the UTF-8 name.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return (int)~crc;
		}

		public void SetBool(int id, bool value) { Params[id] = value; }
		public void SetFloat(int id, float value) { Params[id] = value; }
		public void SetInteger(int id, int value) { Params[id] = value; }
		public void SetTrigger(int id) { Params[id] = true; }

		public bool GetBool(int id) { return Get<bool>(id); }
		public int GetInteger(int id) { return Get<int>(id); }

		private T Get<T>(int id)
		{
			object value;
			return Params.TryGetValue(id, out value) && value is T t ? t : default(T);
		}

		/// <summary>Makes the named state current, as GetCurrentAnimatorStateInfo reports it.</summary>
		public void Play(int stateNameHash, int layer = -1)
		{
			StateHash = stateNameHash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(StateHash);
		}
	}

	public class Animation : Behaviour
	{
		[field: NonSerialized] public bool isPlaying { get; private set; }

		public bool Play()
		{
			isPlaying = true;
			return true;
		}
	}
}
