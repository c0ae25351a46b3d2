/*
 * A back-menu for tuning pressure input. Its toggle creates or removes one copy of the readout
 * prefab under the menu's parent canvas. Its slider, capped at XInput's maximum possible pressure,
 * writes PlayerControl.RunPressure and echoes the value in a label.
 */
using UnityEngine;
using UnityEngine.UI;
using Crystal;

public class Debug3dTouchMenu : BackMenu {

	[SerializeField]
	private Toggle TglReadout;
	[SerializeField]
	private Text TxtThreshold;
	[SerializeField]
	private Slider SldThreshold;
	[SerializeField]
	private Debug3dTouch Pfb3dTouch;

	/// <summary>
	/// Static, so a readout made from one menu instance outlives it; Start reads it to set the
	/// toggle.
	/// </summary>
	private static GameObject Txt3dTouch;
	private Transform TfmMainCanvas;

	private void Start () {
		TfmMainCanvas = transform.parent;
		TglReadout.isOn = Txt3dTouch != null;
		if( Txt3dTouch != null ){
			// The last sibling is drawn after its siblings, so the readout appears over them.
			Txt3dTouch.transform.SetAsLastSibling();
		}
		SldThreshold.maxValue = XInput.GetPressureMaxPossible();
		SldThreshold.value = PlayerControl.RunPressure;
		SetThresholdText();
	}

	public void ClkReadout () {
		if( TglReadout.isOn ){
			// Any previous readout is destroyed first, so at most one exists.
			Destroy( Txt3dTouch );
			Txt3dTouch = Instantiate( Pfb3dTouch.gameObject );
			Txt3dTouch.transform.SetParent( TfmMainCanvas, false );
		} else {
			Destroy( Txt3dTouch );
		}
	}

	public void ClkSlider () {
		PlayerControl.RunPressure = SldThreshold.value;
		SetThresholdText();
	}

	private void SetThresholdText () {
		TxtThreshold.text = PlayerControl.RunPressure.ToString();
	}
}
