/*
 * Keeps a localized label showing the current logical challenge level, refreshing it on Awake and
 * on each challenge-start event, and removes its object in Start outside Challenge mode.
 */
using UnityEngine;
using Crystal;

public class ChallengeProgress : MonoBehaviour {

	private LocText LocChallenge;

	private void Awake() {
		LocChallenge = GetComponent<LocText>();
		Refresh();
	}

	private void OnEnable() {
		EventManager.OnChallenge += OnChallenge;
	}

	private void OnDisable() {
		EventManager.OnChallenge -= OnChallenge;
	}

	private void Start() {
		if (Settings.Mode != GameMode.Challenge) {
			Destroy(gameObject);
		}
	}

	private void OnChallenge(ChallengeEventArgs e) {
		if (e.Type == Chal.Start) {
			Refresh();
		}
	}

	private void Refresh() {
		LocChallenge.SetVars(Challenge.GetLogicalLevel());
	}
}
