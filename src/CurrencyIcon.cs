/*
 * Holds public references to a rect, two images and their tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using Crystal;

public class CurrencyIcon : MonoBehaviour {

	public RectTransform Rct;
	public Image ImgFx, ImgIcon;
	public TweenCollection TwnFx, TwnIcon;
}
