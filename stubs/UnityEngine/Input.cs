// Stand-in for Unity's Input, Touch, TouchPhase, KeyCode and Cursor: input is state the host (a test or the example) sets; key and button downs/ups last for the frame they are set in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
		public float pressure { get; set; }
		public float maximumPossiblePressure { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		L = 108,
		N = 110,
		S = 115,
		U = 117,
		W = 119,
		LeftShift = 304
	}

	public enum CursorLockMode
	{
		None,
		Locked,
		Confined
	}

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}

	public static class Input
	{
		private static Touch[] Touches = new Touch[0];
		private static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
		private static readonly bool[] MouseHeld = new bool[3];
		private static readonly bool[] MouseDown = new bool[3];
		private static readonly bool[] MouseUp = new bool[3];
		private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

		public static bool touchPressureSupported { get; set; }
		public static Vector3 mousePosition { get; set; }

		public static int touchCount { get { return Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])Touches.Clone(); } }

		public static bool GetKey(KeyCode key) { return KeysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return KeysUp.Contains(key); }

		public static bool GetMouseButton(int button) { return MouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return MouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return MouseUp[button]; }

		/// <summary>The value the host set for the axis, else 0.</summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		// Host side ---------------------------------------------------------------------------------------------

		/// <summary>The touches of this frame; Began and Moved become Stationary, Ended and Canceled go, at the end of the frame.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Touches = (Touch[])touches.Clone();
		}

		/// <summary>Presses (true) or releases (false) a key; the change shows as down or up for this frame.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && KeysHeld.Add(key))
			{
				KeysDown.Add(key);
			}
			else if (!pressed && KeysHeld.Remove(key))
			{
				KeysUp.Add(key);
			}
		}

		/// <summary>Presses (true) or releases (false) mouse button 0, 1 or 2; the change shows as down or up for this frame.</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			if (MouseHeld[button] != pressed)
			{
				MouseHeld[button] = pressed;
				(pressed ? MouseDown : MouseUp)[button] = true;
			}
		}

		public static void SetAxis(string axisName, float value)
		{
			Axes[axisName] = value;
		}

		/// <summary>Clears all input state.</summary>
		public static void Reset()
		{
			Touches = new Touch[0];
			KeysHeld.Clear();
			KeysDown.Clear();
			KeysUp.Clear();
			Array.Clear(MouseHeld, 0, 3);
			Array.Clear(MouseDown, 0, 3);
			Array.Clear(MouseUp, 0, 3);
			Axes.Clear();
			mousePosition = Vector3.zero;
			touchPressureSupported = false;
		}

		/// <summary>Called by the frame loop after a frame: ends the per-frame downs, ups and touch phases.</summary>
		internal static void EndFrame()
		{
			KeysDown.Clear();
			KeysUp.Clear();
			Array.Clear(MouseDown, 0, 3);
			Array.Clear(MouseUp, 0, 3);
			List<Touch> left = new List<Touch>();
			foreach (Touch t in Touches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					continue;
				}
				Touch next = t;
				next.phase = TouchPhase.Stationary;
				next.deltaPosition = Vector2.zero;
				left.Add(next);
			}
			Touches = left.ToArray();
		}
	}
}
