// Stand-in for Unity's UnityEngine.EventSystems event data (BaseEventData, PointerEventData) passed to the
// pointer handlers: PointerEventData keeps the objects the pointer is over.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		private readonly EventSystem EventSys;

		public BaseEventData(EventSystem eventSystem)
		{
			EventSys = eventSystem;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public List<GameObject> hovered = new List<GameObject>();

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
