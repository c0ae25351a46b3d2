/*
 * Each frame rewrites the attached Text with a live readout: whether XInput reports pressure, the
 * touch count, the average, maximum and maximum possible pressures, and PlayerControl.RunPressure.
 */
using UnityEngine;
using UnityEngine.UI;
using Crystal;

public class Debug3dTouch : MonoBehaviour {

	private Text TxtState;
	/// <summary>
	/// The "F3" format gives three decimals, so 0.5 shows as 0.500.
	/// </summary>
	private const string Precision = "F3";

	private void Awake () {
		TxtState = GetComponent<Text>();
	}
	
	private void Update () {
		TxtState.text = string.Format( "IsPressure={0}, TouchCount={1}, Avg={2}, Max={3}, MaxPoss={4}, Thresh={5}",
		                              XInput.IsPressure(), Input.touchCount,
		                              XInput.GetPressuresAvg().ToString( Precision ),
		                              XInput.GetPressuresMax().ToString( Precision ),
		                              XInput.GetPressureMaxPossible().ToString( Precision ),
		                              PlayerControl.RunPressure.ToString( Precision ) );
	}
}
