/*
 * On start, picks a reward pickup from the logical challenge level and activates the spawner; the
 * multiple-of-50 shield check takes precedence over milestones.
 */
using UnityEngine;

public class ChallengeWin : MonoBehaviour {
	[SerializeField] SpawnPickup SpnPickup;

	void Start () {
		SetReward();
	}
	void SetReward () {
		int level = Challenge.GetLogicalLevel();
		if (level % 50 == 0) {
			SpnPickup.SetRsc(PickupRsc.Shield);
		} else if (level % Challenge.Milestone == 0) {
			SpnPickup.SetRsc(PickupRsc.MegaCoin);
		} else {
			SpnPickup.SetRsc(PickupRsc.Coin);
		}
		SpnPickup.Activate(5, 5, new Bool3(true, false, false), Vector3.zero);
	}
}
