/*
 * Spawns a foe when the player stays still in a danger zone. Game start and revive start a
 * coroutine that checks the player's x once per second, and knockout stops it. An idle timer grows
 * while no foe exists and the player sits unmoved in the zone; when it reaches IdleLimit, a foe
 * prefab is loaded and parented here.
 */
using UnityEngine;
using System.Collections;

public class FoeManager : MonoBehaviour {
	
	// Properties
	Transform PlayerTfm;
	GameObject FoeObj;
	[SerializeField] float IdleLimit = 5f;

	// Methods - Operators
	void OnEnable () {
		EventManager.OnGame      += Activate;
		EventManager.OnRevive    += Activate;
		EventManager.OnKnockout += Deactivate;
	}
	void OnDisable () {
		EventManager.OnGame      -= Activate;
		EventManager.OnRevive    -= Activate;
		EventManager.OnKnockout -= Deactivate;
	}
	void Activate () {
		PlayerTfm = GameObject.FindWithTag("Player").transform;
		StartCoroutine(TrackPlayer());
	}
	void Deactivate () {
		StopAllCoroutines();
	}
	// Methods - Coroutines
	IEnumerator TrackPlayer () {
		float currX = PlayerTfm.position.x;
		float lastX = PlayerTfm.position.x;
		float elapsed = 0f;
		float sleep = 1f;
		while(true) {
			currX = PlayerTfm.position.x;
			// Moving, leaving the zone or an existing foe resets the timer; with the default limit
			// of 5, the foe appears on the fifth unchanged check.
			if(FoeObj == null && IsDangerZone(currX) && currX == lastX) {
				elapsed += sleep;
				// If the player has not moved for the specified duration, and is in the danger zone, spawn the foe
				if(elapsed >= IdleLimit) {
					elapsed = 0f;
					GameObject foePrefab = Crystal.Util.LoadResourceGO(ResourceNames.Get(PropRsc.Foe));
					FoeObj = Instantiate(foePrefab);
					FoeObj.transform.SetParent(this.transform, true);
					Crystal.LogWrap.LogFormat(Crystal.LogCat.Game, "Player has not moved forwards for {0}s - a foe was spawned", IdleLimit);
				}
			} else {
				elapsed = 0f;
			}
			lastX = currX;
			yield return new WaitForSeconds(sleep);
		}
	}
	// Methods - Getters
	bool IsDangerZone (float x) {
		// True beyond x = 1, anywhere in versus mode, or in scream mode once the move tutorial
		// message is done.
		return (x > 1f || Settings.Mode == GameMode.Versus || (Settings.Mode == GameMode.Scream && TutorialMove.IsMsgDone));
	}
}
