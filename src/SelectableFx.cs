/*
 * Gives a Selectable UI element press feedback: while pressed, the icon drops by 5% of its height,
 * and button down and up sounds play. The sounds go through an AudioSource made at runtime and
 * routed to the UI mixer group. IsDown remembers a held press, so leaving the element and coming
 * back restores the shifted icon. Press and release do nothing while the element is not
 * interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectableFx : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField] private RectTransform TfmIcon;

	private Selectable Selector;
	/// <summary>
	/// Negative so the icon moves down: an icon 40 units high shifts by -2.
	/// </summary>
	private const float ShiftPct = -0.05f;
	private bool IsDown;

	private AudioSource AudSrc;

	private void Awake()
	{
		Selector = GetComponent<Selectable>();

		AudSrc = gameObject.AddComponent<AudioSource>();
		AudSrc.playOnAwake = false;
		AudSrc.outputAudioMixerGroup = AudioBank.Get.GrpUI;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (Selector.IsInteractable())
		{
			IsDown = true;
			ShiftIcon(IsDown);
			PlaySfx(IsDown);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Selector.IsInteractable())
		{
			IsDown = false;
			ShiftIcon(IsDown);

			// The release sound plays only if the pointer is still over this object, so dragging
			// off and then releasing is silent.
			if (eventData.hovered.Contains(gameObject))
			{
				PlaySfx(IsDown);
			}
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// Brings back the pressed offset if the pointer returns while the press is still held.
		ShiftIcon(IsDown);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		// Resets the icon but leaves IsDown set, so re-entry can restore it.
		ShiftIcon(false);
	}

	private void ShiftIcon(bool down)
	{
		if (down)
		{
			TfmIcon.anchoredPosition = new Vector2(0, ShiftPct * TfmIcon.rect.height);
		}
		else
		{
			TfmIcon.anchoredPosition = Vector3.zero;
		}
	}

	private void PlaySfx(bool down)
	{
		if (down)
		{
			Crystal.AudioWrap.Play(Crystal.AudCat.Sfx, AudSrc, AudioBank.Get.ButtonDown);
		}
		else
		{
			Crystal.AudioWrap.Play(Crystal.AudCat.Sfx, AudSrc, AudioBank.Get.ButtonUp);
		}
	}
}
