// Stand-in for Unity's UnityEditor.Events.UnityEventTools: adds a persistent listener to an event, as a scene made in
// the Editor holds it (the game's back stack reads persistent listeners), so tests and hosts can wire events that way.
using System;
using UnityEngine.Events;

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
		{
			unityEvent.AddPersistent(call);
		}
	}
}
