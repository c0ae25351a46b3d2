// Stand-in for Unity's UnityEngine.UI layout components (CanvasScaler, LayoutElement): they keep the sizes set on them.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
	}

	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour
	{
		public virtual float minHeight { get; set; } = -1f;

		public virtual float preferredWidth { get; set; } = -1f;
	}
}
