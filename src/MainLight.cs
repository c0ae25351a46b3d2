/*
 * Switches the light between its scene intensity, captured on Awake, and a serialized value for
 * low detail, applying the current setting at once and again on each detail event.
 */
using UnityEngine;

public class MainLight : MonoBehaviour {
    Light Lit;
    [SerializeField] float IntensityBloomOff = 0.75f;
    float IntensityNormal = 0.35f;
	
	void Awake () {
        Lit = GetComponent<Light>();
		IntensityNormal = Lit.intensity;
		SetDetail(Settings.GetHighDetail());
	}
	void OnEnable () {
		EventManager.OnDetail    += OnDetail;
	}
	void OnDisable () {
		EventManager.OnDetail    -= OnDetail;
	}
	void OnDetail (DetailEventArgs e) {
		SetDetail(e.High);
	}
	void SetDetail (bool high) {
		if(high) {
            Lit.intensity = IntensityNormal;
		} else {
            Lit.intensity = IntensityBloomOff;
		}
	}
}
