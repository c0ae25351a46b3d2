using System.Collections;
using UnityEngine;

// ----------------------------------------------------------------------------

// Handles respawning the player after they have been knocked out

public class Revive : MonoBehaviour
{
	// ------------------------------------------------------------------------
	
	private static Vector3 Pos; // stores position to teleport player to
	public static int Claims; // number of times revive used this session
	
	// ------------------------------------------------------------------------

	#region MonoBehaviour

	void OnEnable()
	{
		// Subscribing in OnEnable and removing in OnDisable keeps a disabled or destroyed Revive
		// from receiving teleport or restart events through the static EventManager.
		EventManager.OnTeleport += Activate;
		EventManager.OnRestart += Deactivate;
	}

	void OnDisable()
	{
		EventManager.OnTeleport -= Activate;
		EventManager.OnRestart -= Deactivate;
	}

	#endregion

	// ------------------------------------------------------------------------
	
	private void Activate()
	{
		// The teleport runs as a coroutine so its timed steps can span frames without blocking the
		// event that fired it.
		StartCoroutine(Teleport());
	}
	
	// ------------------------------------------------------------------------
	
	private void Deactivate()
	{
		// Clearing Claims on restart re-arms the single revive allowed per game, since IsAvailable
		// requires Claims below 1.
		Pos = Vector3.zero;
		Claims = 0;
	}
	
	// ------------------------------------------------------------------------
	
	// Moves player back to the position stored via SetPos()
	// Teleport VFX occur at both the start/end point
	
	IEnumerator Teleport()
	{
		// The delay gives the ragdoll time to start before the effect is attached to its root.
		yield return new WaitForSeconds(0.4f); // wait for player ragdoll
		
		// FindWithTag returns null when no object is tagged Player, and the next line would then
		// throw.
		GameObject plr = GameObject.FindWithTag("Player");
		PlayerRagdoll plrRagdoll = plr.GetComponent<PlayerRagdoll>();
		
		GameObject vfx1 = Instantiate(Vfx.PfbTeleport, plrRagdoll.GetRagdollRoot().position, Quaternion.identity);
		// Parenting to the ragdoll root makes the first effect follow the falling body while it
		// plays.
		vfx1.transform.SetParent(plrRagdoll.GetRagdollRoot());
		vfx1.GetComponent<AudioNode>().Play();

		yield return new WaitForSeconds(0.75f);

		// The effect is unparented before the player moves so it stays at the knockout point
		// instead of jumping along.
		vfx1.transform.SetParent(null);
		// Pos must have been set through SetPos beforehand, otherwise the player lands at the
		// origin after a restart.
		plr.transform.position = Pos;
		plrRagdoll.Deactivate();

		// The arrival effect is placed one unit above the new position, so at (5, 0, 2) it appears
		// at (5, 1, 2).
		GameObject vfx2 = Instantiate(Vfx.PfbTeleport, plr.transform.position + new Vector3(0f, 1f, 0f), Quaternion.identity);
		vfx2.GetComponent<AudioNode>().Play();

		// OnRevive fires only after the move and the ragdoll reset, so listeners see the player
		// already standing at Pos.
		EventManager.FireRevive();
	}

	// ------------------------------------------------------------------------
	
	// Call before signalling player has died to store player position for teleport
	
	public static void SetPos(Vector3 pos)
	{
		// Pos is static, so it is shared by every Revive instance and survives until the next
		// restart clears it.
		Pos = pos;
	}

	// ------------------------------------------------------------------------

	// Determine whether a revive offer should be queued up
	// Criteria include cooldown timer, random chance, claims, last run score, total knockouts, enough payment, valid game mode
	
	public static bool IsAvailable()
	{
		// The conditions are joined with short-circuit and, so the random roll only happens once
		// the cooldown is over, and later checks are skipped whenever an earlier one fails.
		return AdManager.IsCooldownComplete() &&
		       UnityEngine.Random.Range(0f, 1f) <= 0.333f &&
		       Claims < 1 &&
		       Stats.LastRun > 30 &&
		       Stats.TotalKO > 3 &&
		       CanPay() &&
		       IsModeValid();
	}
	
	// ------------------------------------------------------------------------
	
	private static bool CanPay()
	{
		// Revive can be paid with a shield, or with a rewarded video when ads are supported and
		// the revive placement is loaded.
		return Shields.Total > 0 ||
		       (AdManager.IsSupported() && AdManager.IsVideoReady(AdManager.VideoReviveId));
	}

	// ------------------------------------------------------------------------

	private static bool IsModeValid()
	{
		// Challenge mode allows a revive only while the challenge is still incomplete, and modes
		// not listed never allow one.
		return Settings.Mode == GameMode.Endless ||
		       Settings.Mode == GameMode.Scream ||
		       (Settings.Mode == GameMode.Challenge && !Challenge.Completed);
	}
	
	// ------------------------------------------------------------------------
}
