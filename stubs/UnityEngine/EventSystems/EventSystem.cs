// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the last enabled one is current; it keeps the drag
// threshold set on it and has no selected object. Nothing is drawn, so no pointer is ever over a UI element.
using System;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public int pixelDragThreshold { get; set; } = 10;

		public GameObject currentSelectedGameObject { get; private set; }

		// No UI is rendered and raycast, so no pointer lies over a UI element.
		public bool IsPointerOverGameObject()
		{
			return false;
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}

		protected virtual void OnEnable()
		{
			current = this;
		}

		protected virtual void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}
	}
}
