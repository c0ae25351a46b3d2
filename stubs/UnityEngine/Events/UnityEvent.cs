// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityEvent<T>, UnityAction): Invoke runs the persistent
// listeners a scene would hold (skipping ones switched off or whose target is destroyed) and then the runtime ones.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum UnityEventCallState
	{
		Off = 0,
		EditorAndRuntime = 1,
		RuntimeOnly = 2
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[Serializable]
		internal class PersistentCall
		{
			public Delegate Call;
			public UnityEventCallState State = UnityEventCallState.RuntimeOnly;
		}

		[SerializeField] internal List<PersistentCall> PersistentCalls = new List<PersistentCall>();

		public int GetPersistentEventCount()
		{
			return PersistentCalls.Count;
		}

		public Object GetPersistentTarget(int index)
		{
			return PersistentCalls[index].Call.Target as Object;
		}

		public void SetPersistentListenerState(int index, UnityEventCallState state)
		{
			PersistentCalls[index].State = state;
		}

		internal void AddPersistent(Delegate call)
		{
			PersistentCalls.Add(new PersistentCall { Call = call });
		}

		// The persistent listeners that may run now: not switched off, target not destroyed.
		internal List<Delegate> LivePersistent()
		{
			List<Delegate> live = new List<Delegate>();
			foreach (PersistentCall pc in PersistentCalls)
			{
				if (pc.State == UnityEventCallState.Off)
				{
					continue;
				}
				Object target = pc.Call.Target as Object;
				if (!ReferenceEquals(target, null) && target == null)
				{
					continue;
				}
				live.Add(pc.Call);
			}
			return live;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			Listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (Delegate d in LivePersistent())
			{
				((UnityAction)d)();
			}
			foreach (UnityAction call in Listeners.ToArray())
			{
				call();
			}
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>
		/// Unlike Unity's UnityEvent&lt;T0&gt;, this stub has no AddListener and nothing fills this
		/// list, so Invoke runs only the persistent listeners.
		/// </summary>
		private readonly List<UnityAction<T0>> Listeners = new List<UnityAction<T0>>();

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in LivePersistent())
			{
				((UnityAction<T0>)d)(arg0);
			}
			foreach (UnityAction<T0> call in Listeners.ToArray())
			{
				call(arg0);
			}
		}
	}
}
