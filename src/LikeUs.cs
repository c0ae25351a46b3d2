/*
 * Offers a small coin reward for visiting one randomly chosen social page or the store rating
 * page. Awake builds the option list from Settings flags and the runtime platform and picks one
 * index. Only then does it call base.Awake, because GetTextKey reads the chosen option. A press
 * opens the option's link and pays coins half a second later, while IsAvailable decides by a
 * random roll whether the button appears at all.
 */
using Crystal;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Like us via social media
/// </summary>
public class LikeUs : Incentive
{
    // PlayerPrefKeys
    const string KeyFollow = "FollowUs";
    const string KeyLike = "LikeUs";
    /// <summary>
    /// All store rating options share this text key, so they differ only by link.
    /// </summary>
    const string KeyRate = "RateUs";

    // Properties
    int LikeId;
    /// <summary>
    /// Filled once in Awake and indexed by LikeId.
    /// </summary>
    List<LikeData> LikeOptions = new List<LikeData>();

    /// <summary>
    /// Facebook angle
    /// </summary>
    LikeData LikeFacebook = new LikeData(KeyLike, "https://www.facebook.com/ixberexgames/");

    /// <summary>
    /// Twitter angle
    /// </summary>
    LikeData LikeTwitter = new LikeData(KeyFollow, "https://twitter.com/ixberexgames");

    /// <summary>
    /// Amazon angle
    /// </summary>
    LikeData RateAmos = new LikeData(KeyRate, "amzn://apps/android?p=com.ixberex.oopstacles");

    /// <summary>
    /// Android angle, also used in the editor
    /// </summary>
    LikeData RateAos = new LikeData(KeyRate, "https://play.google.com/store/apps/details?id=com.ixberex.oopstacles");

    /// <summary>
    /// Xiaomi angle
    /// </summary>
    LikeData RateAxos = new LikeData(KeyRate, "http://app.mi.com/details?id=com.ixberex.oopstacles.mi");

    /// <summary>
    /// iOS angle
    /// </summary>
    LikeData RateIos = new LikeData(KeyRate, "https://itunes.apple.com/app/idYOUR_APP_ID?mt=8");

    /// <summary>
    /// Valid only after Awake has filled LikeOptions and set LikeId.
    /// </summary>
    private LikeData LikeOption
    {
        get { return LikeOptions[LikeId]; }
    }

    protected override void Awake()
    {
        // Social media options
        if (!Settings.Xiaomi)
        {
            // Social options are left out when Settings.Xiaomi is set, leaving at most the store
            // rating option.
            LikeOptions.Add(LikeFacebook);
            LikeOptions.Add(LikeTwitter);
        }

        // Store rating option for platform
        if (Settings.Amazon)
        { LikeOptions.Add(RateAmos); }
        else if (Settings.Xiaomi)
        { LikeOptions.Add(RateAxos); }
        else if (Application.platform == RuntimePlatform.Android)
        { LikeOptions.Add(RateAos); }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        { LikeOptions.Add(RateIos); }
        else if (Util.IsStandaloneEditor())
        { LikeOptions.Add(RateAos); }

        // Integer Random.Range excludes the upper bound, so with three options LikeId is 0, 1 or
        // 2.
        LikeId = Random.Range(0, LikeOptions.Count); // Open-ended to include obscure platform case

        // Called after selection, because base Awake asks GetTextKey for the chosen option's key.
        base.Awake();

        GetComponentInChildren<IncentiveImg>().Set(IncentImg.Coin);

        // Sends the offer event, named likeus, as soon as the button is set up.
        FireOffer();
    }

    protected override string GetTextKey()
    { return LikeOption.LocKey; }

    /// <summary>
    /// Always true, so the button starts enabled; nothing in this class enables it again after a
    /// press.
    /// </summary>
    protected override bool IsComplete()
    { return true; }

    /// <summary>
    /// Touch button to handle visit link.
    /// </summary>
    protected override void Activate()
    {
        // Opens the link first; DelayedReward pays out afterwards.
        Application.OpenURL(GetLink());

        StartCoroutine(DelayedReward(0.5f));
    }

    /// <summary>
    /// Pause after outbound link to reward.
    /// </summary>
    IEnumerator DelayedReward(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Random.Range(50, 150) gives 50 to 149 coins before rounding to CoinRounding.
        EventManager.FireCoinShower(new CoinShowerEventArgs(Util.RoundUp(Random.Range(50, 150), CoinRounding), 0, true));
        FireReward();                // Reward after bounce 
    }

    /// <summary>
    /// Returns true 4% of time after reaching 30 kills.
    /// </summary>
    public static bool IsAvailable()
    {
        // Requires server time and strictly more than 30 knockouts, then passes about one roll in
        // 25.
        return Settings.IsServerTime() && Stats.TotalKO > 30 && Random.Range(0f, 1f) <= 0.04f;
    }

    /// <summary>
    /// Link for platform.
    /// </summary>
    string GetLink()
    {
        return LikeOption.Link;
    }

    /// <summary>
    /// Data class for social media angle
    /// </summary>
    class LikeData
    {
        /// <summary>
        /// Both values are set only here, so an option never changes after construction.
        /// </summary>
        public LikeData(string locKey, string link)
        {
            LocKey = locKey;
            Link = link;
        }

        /// <summary>
        /// Localised text key
        /// </summary>
        public string LocKey
        { get; private set; }

        /// <summary>
        /// Link to social media page via option
        /// </summary>
        public string Link
        { get; private set; }
    }
}
