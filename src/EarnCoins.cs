/*
 * Video-ad incentive. Awake resets the ad cooldown and fires the offer, and Activate plays the
 * coin video if it is ready. A successful OnVideoEnd pays a random coin shower and fires the
 * reward. Claims is static, so the cap in IsAvailable is shared by every instance.
 */
using Crystal;
using UnityEngine;

public class EarnCoins : Incentive
{
	private static int Claims;

	protected override void Awake()
	{
		base.Awake();

		GetComponentInChildren<IncentiveImg>().Set(IncentImg.Video);

		AdManager.ResetCooldown();
		FireOffer();
	}

	private void OnEnable()
	{
		EventManager.OnVideoEnd += OnVideoEnd;
	}

	private void OnDisable()
	{
		EventManager.OnVideoEnd -= OnVideoEnd;
	}

	protected override string GetTextKey()
	{
		return "EarnCoins";
	}

	protected override bool IsComplete()
	{
		return true;
	}

	protected override void Activate()
	{
		if (AdManager.IsVideoReady(AdManager.VideoCoinsId))
		{
			AdManager.ShowVideo(AdManager.VideoCoinsId);
		}
		else
		{
			LogWrap.LogError("Ad could not be played - was not ready");
		}
	}

	private void OnVideoEnd(VideoEndEventArgs e)
	{
		if (e.Result == VideoResult.Succeeded)
		{
			Claims++;

			// Random.Range with ints excludes the upper bound, so the base amount is 200 to 299
			// before it is rounded up by CoinRounding.
			EventManager.FireCoinShower(new CoinShowerEventArgs(Util.RoundUp(Random.Range(200, 300), CoinRounding), 0, true));

			FireReward();
		}
	}

	public static bool IsAvailable()
	{
		// All four checks must pass, so once Claims reaches 5 this returns false whatever the ad
		// state.
		return AdManager.IsCooldownComplete() && (Claims < 5) && AdManager.IsSupported() && AdManager.IsVideoReady(AdManager.VideoCoinsId);
	}
}
