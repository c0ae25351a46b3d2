// Stand-in for Unity's UnityEngine.UI selectables (Selectable, Button, Toggle, Slider, Scrollbar, InputField): they
// keep their state; Button.onClick, Toggle/Slider.onValueChanged run their listeners when invoked or when the value
// changes. Interactable as in Unity: its own flag and every enabled CanvasGroup above it.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct SpriteState
	{
		public Sprite disabledSprite { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public enum Transition
		{
			None,
			ColorTint,
			SpriteSwap,
			Animation
		}

		[SerializeField] private bool Interactable = true;

		public bool interactable
		{
			get { return Interactable; }
			set { Interactable = value; }
		}

		public Transition transition { get; set; } = Transition.ColorTint;

		public SpriteState spriteState { get; set; }

		public virtual bool IsInteractable()
		{
			if (!Interactable)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !group.interactable)
					{
						return false;
					}
				}
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] private ButtonClickedEvent OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return OnClick; }
			set { OnClick = value; }
		}
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField] private bool IsOn;

		public bool isOn
		{
			get { return IsOn; }
			set
			{
				if (IsOn == value)
				{
					return;
				}
				IsOn = value;
				onValueChanged.Invoke(IsOn);
			}
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField] private float MinValue = 0f;
		[SerializeField] private float MaxValue = 1f;
		[SerializeField] private float Value = 0f;

		public SliderEvent onValueChanged = new SliderEvent();

		public float maxValue
		{
			get { return MaxValue; }
			set { MaxValue = value; Set(Value); }
		}

		public virtual float value
		{
			get { return Value; }
			set { Set(value); }
		}

		private void Set(float input)
		{
			float clamped = Mathf.Clamp(input, Mathf.Min(MinValue, MaxValue), Mathf.Max(MinValue, MaxValue));
			if (Value == clamped)
			{
				return;
			}
			Value = clamped;
			onValueChanged.Invoke(Value);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Scrollbar : Selectable
	{
		[SerializeField] private float Value;

		public float value
		{
			get { return Value; }
			// No onValueChanged event is raised here, whereas Unity's Scrollbar invokes its
			// onValueChanged when the value changes.
			set { Value = Mathf.Clamp01(value); }
		}
	}

	public class InputField : Selectable
	{
		[SerializeField] private string TextValue = string.Empty;

		public string text
		{
			get { return TextValue; }
			set { TextValue = value ?? string.Empty; }
		}
	}
}
