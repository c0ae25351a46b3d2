/*
 * Sets the mixer's master and microphone attenuation to quiet levels in scream mode or during an
 * Everyplay face-cam session, and to normal levels otherwise. Each handler checks the other
 * condition, so ending one never restores normal levels while the other still holds.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MasterVolume : MonoBehaviour {

	[SerializeField] AudioMixer MixMaster;
	const string MasterAttenuation = "MasterAttenuation";
	const string MicAttenuation = "MicAttenuation";
	[SerializeField] [Range(-80, 20)] float DbQuietMaster = -20;
	[SerializeField] [Range(-80, 20)] float DbQuietMic = 3f;

	void Start () {
		if(Settings.Mode == GameMode.Scream) {
			SetQuiet();
		}
	}
	void OnEnable () {
		EventManager.OnMode += OnMode;
		Everyplay.FaceCamSessionStarted += OnFaceCamStarted;
		Everyplay.FaceCamSessionStopped += OnFaceCamStopped;
	}
	void OnDisable () {
		EventManager.OnMode -= OnMode;
		Everyplay.FaceCamSessionStarted -= OnFaceCamStarted;
		Everyplay.FaceCamSessionStopped -= OnFaceCamStopped;
	}
	void OnMode (ModeEventArgs e) {
		if(e.Mode == GameMode.Scream) {
			SetQuiet();
		}else if(!Everyplay.FaceCamIsSessionRunning()) {
			SetNormal();
		}
	}
	void OnFaceCamStarted () {
		SetQuiet();
	}
	void OnFaceCamStopped () {
		if(Settings.Mode != GameMode.Scream) {
			SetNormal();
		}
	}
	void SetQuiet () {
		MixMaster.SetFloat(MasterAttenuation, DbQuietMaster);
		MixMaster.SetFloat(MicAttenuation,    DbQuietMic);
	}
	void SetNormal () {
		MixMaster.SetFloat(MasterAttenuation, 0f);
		// Normal levels leave the master at 0 dB and drop the mic to -80 dB, the bottom of the
		// serialized range.
		MixMaster.SetFloat(MicAttenuation,    -80f);
	}
}
