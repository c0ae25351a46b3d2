/*
 * Each frame sizes and places the attached RectTransform from EveryplayManager.RefResMin divided
 * by inspector divisors. For example, a RefResMin of 640 with the defaults gives a 128-unit square
 * anchored at (10, 128).
 */
using UnityEngine;

public class DebugFaceCam : MonoBehaviour {

	private RectTransform TfmFaceCam;
	
	[SerializeField]
	private int DivSideWidth = 5;
	[SerializeField]
	private int DivPosX = 64;
	[SerializeField]
	private int DivPosY = 5;

	private void Awake () {
		TfmFaceCam = GetComponent<RectTransform>();
	}
	
	private void Update () {
		Set();
	}

	private void Set () {
		var refRes = EveryplayManager.RefResMin;
		TfmFaceCam.sizeDelta = new Vector2( refRes / DivSideWidth, refRes / DivSideWidth );
		TfmFaceCam.anchoredPosition = new Vector2( refRes / DivPosX, refRes / DivPosY );
	}
}
