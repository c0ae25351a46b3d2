// Stand-in for Unity's UI and text types in UnityEngine (Canvas, CanvasGroup, TextAnchor, GUIText, TextMesh): they
// keep the alpha, interactable flag and text set on them; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;

		public bool interactable { get; set; } = true;
	}

	public sealed class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
	}
}
