/*
 * Drives a prize incentive button that becomes usable once the player holds 500 coins. A coroutine
 * started in Start checks the coin total every second and updates a coins-to-go text until
 * IsComplete turns true. It then enables the button, swaps the text key and starts the highlight.
 * Activate marks the prize as taken, fires OnPrize with Open true and stops the highlight.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// ----------------------------------------------------------------------------

// Rewards players for collecting enough coins with a premium prize

public class WinPrize : Incentive
{
	// ------------------------------------------------------------------------
	
	public const int CoinsReq = 500;
	/// <summary>
	/// This flag is kept per instance and is not saved anywhere here; once it is set, IsComplete
	/// returns false for this instance.
	/// </summary>
	private bool Rewarded;
	
	// ------------------------------------------------------------------------

	#region MonoBehaviour

	void Start()
	{
		StartCoroutine(Refresh());
	}

	#endregion
	
	// ------------------------------------------------------------------------
	
	private IEnumerator Refresh()
	{
		while(!IsComplete())
		{
			RefreshCoinsToGo();
			yield return new WaitForSeconds(1f);
		}
		
		BtnIncentive.interactable = true;
		LocIncentive.SetKey(GetTextKey());
		RunHighlight();
	}

	// ------------------------------------------------------------------------
	
	protected override string GetTextKey()
	{
		return "WinPrize";
	}

	// ------------------------------------------------------------------------
	
	protected override bool IsComplete()
	{
		return Coins.Total >= CoinsReq && !Rewarded;
	}

	// ------------------------------------------------------------------------
	
	protected override void Activate()
	{
		Rewarded = true;
		EventManager.FirePrize(new PrizeEventArgs(true));
		StopHighlight();
	}

	// ------------------------------------------------------------------------

	public static bool IsAvailable()
	{
		// Always show until the unlock is owned or enough coins are held
		// Otherwise show with 25% chance
		return !Avatars.IsUnlockOwned(Avatars.OopsGirlIdx) ||
		       Coins.Total >= CoinsReq ||
		       Random.Range(0f, 1f) < 0.25f;
	}
	
	// ------------------------------------------------------------------------
	
	private void RefreshCoinsToGo()
	{
		// For example, 320 coins gives 180 to go; the clamp keeps the shown value between 0 and
		// 500.
		LocIncentive.SetKeyVars("CoinsToGo", Mathf.Clamp(CoinsReq - Coins.Total, 0, CoinsReq));
	}
	
	// ------------------------------------------------------------------------
}
