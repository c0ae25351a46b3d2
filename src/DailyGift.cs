/*
 * Incentive that shows a coin image and counts as complete at once. On activation it fires a
 * 500-coin shower and then the reward event, while IsAvailable returns false.
 */
using Crystal;

public class DailyGift : Incentive
{
	protected override void Awake()
	{
		base.Awake();

		GetComponentInChildren<IncentiveImg>().Set(IncentImg.Coin);
	}

	protected override string GetTextKey()
	{
		return "FreeGift";
	}

	protected override bool IsComplete()
	{
		return true;
	}

	protected override void Activate()
	{
        EventManager.FireCoinShower(new CoinShowerEventArgs(500, 0, true));

        FireReward();
	}
	
    public static bool IsAvailable()
    {
        return false;
    }
}
