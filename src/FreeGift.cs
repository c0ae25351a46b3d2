/*
 * Shows a coin gift button that pays out once per cooldown of just under a day, or at any time
 * while the player lacks the avatar at Avatars.OopsGirlIdx and has fewer coins than
 * WinPrize.CoinsReq. Awake loads the last payout time from PlayerPrefs into the static
 * LastActivation, and Activate refreshes and saves it when the button is pressed. While the button
 * is disabled, a once-per-second coroutine writes the remaining hours, minutes and seconds into
 * the localised text. It enables the button again once that countdown reaches zero. IsAvailable
 * and IsReminder are static, so the incentive picker can decide whether to spawn the button before
 * any instance exists.
 */
using Crystal;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Free gift coin reward
/// </summary>                                                               
public class FreeGift : IncentiveTimed
{
    // Rewarding time
    static DateTime LastActivation;

    // Properties
    const int Cooldown = 24 * 3600 - 1; // One day cooldown

    // PlayerPrefKeys
    const string KeyFreeGift = "FreeGift";
    /// <summary>
    /// Localisation key of the countdown text, which UpdateProperties fills with hours, minutes and
    /// seconds.
    /// </summary>
    const string KeyNextFreeGift = "FreeGiftNext";
    /// <summary>
    /// PlayerPrefs key holding the last payout time, written and read through the IncentiveTimed
    /// helpers.
    /// </summary>
    const string KeyLastActivation = "ffc40100";

    protected override void Awake()
    {
        base.Awake();

        GetComponentInChildren<IncentiveImg>().Set(IncentImg.Coin);

        // Loaded after base.Awake, which has already enabled or disabled the button from
        // IsComplete; the countdown loop reads this value.
        LastActivation = GetLastActivation(KeyLastActivation);
    }

    void Start()
    {
        // IsComplete() to avoid running highlight when button is interactable due to avatar ownership
        if (IsComplete())
        { RunHighlight(); }

        StartCoroutine(UpdateProperties());
    }

    /// <summary>
    /// Cooldown timer
    /// </summary>
    IEnumerator UpdateProperties()
    {
        // Loops for the component's lifetime, waiting one second at the end of each pass.
        while (gameObject != null)
        {
            // Only a disabled button shows a countdown: ClkIncentive disables it on press, and the
            // else branch below enables it again.
            if (!BtnIncentive.interactable)
            {
                // Set cooldown time remaining based on interval
                int cooldown = CooldownRemaining(LastActivation, Cooldown);
                if (cooldown > 0)
                {
                    // Seconds become a TimeSpan so they can be split, e.g. 3725 seconds gives 1
                    // hour, 2 minutes and 5 seconds.
                    TimeSpan remaining = new TimeSpan(0, 0, cooldown);
                    LocIncentive.SetVars(remaining.Hours, remaining.Minutes, remaining.Seconds);

                    // Change key
                    if (!LocIncentive.GetKey().Equals(KeyNextFreeGift))
                    { LocIncentive.SetKey(KeyNextFreeGift); }
                }
                else
                {
                    // Clears the countdown values and restores the plain gift text before the
                    // button becomes pressable again.
                    LocIncentive.SetVars(null);
                    LocIncentive.SetKey(KeyFreeGift);

                    BtnIncentive.interactable = true;
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }

    protected override string GetTextKey()
    { return KeyFreeGift; }

    protected override bool IsComplete()
    { return IsAvailable(); }

    /// <summary>
    /// Touch button to handle reward.
    /// </summary>
    protected override void Activate()
    {
        // Now is the startup time plus seconds since startup, the same clock IncentiveTimed uses
        // to measure elapsed cooldown.
        LastActivation = Settings.StartupTime.AddSeconds(Time.realtimeSinceStartup);
        // Saved so that the cooldown check in IsAvailable still holds after a restart.
        SetLastActivation(KeyLastActivation, LastActivation);

        // Free gift dependent on second avatar existence
        EventManager.FireCoinShower(new CoinShowerEventArgs(NeedsSecondAvatar()
            ? WinPrize.CoinsReq // Guaranteed second avatar
            : Crystal.Util.RoundUp(UnityEngine.Random.Range(200, 300), CoinRounding),
            0, true));
        // Fired after the coin shower; the reward event carries the lower-cased class name,
        // freegift.
        FireReward();

        // Wait for award bounce before showing notification dialog
        if (!Settings.GetNotifyRequested())
        { StartCoroutine(NotifyDelay(5)); }
        else
        { StartCoroutine(NotifyDelay(0)); }

        // Stops the looping highlight started in Start and resets the text colour.
        StopHighlight();
    }

    /// <summary>
    /// Wait before activating notification
    /// </summary>
    IEnumerator NotifyDelay(float delay)
    {
        // The delay is 5 seconds when notifications have not been requested yet, otherwise 0.
        yield return new WaitForSeconds(delay);

        // Schedules a reminder for the end of the cooldown, using the same Cooldown seconds.
        Notify.Schedule(Cooldown, "NotifGift");
    }

    /// <summary>
    /// Returns true if cooldown passed or offer second avatar.
    /// </summary>
    public static bool IsAvailable()
    {
        // The avatar clause keeps the gift open, without a cooldown, until that avatar is owned or
        // enough coins are held; a missing key counts as an unfinished cooldown.
        return IsCooldownComplete(KeyLastActivation, Cooldown) || NeedsSecondAvatar();
    }

    /// <summary>
    /// Returns true 10% of time.
    /// </summary>
    public static bool IsReminder()
    {
        // Holds about one time in ten, and never without server time, so Select can show the
        // button disabled with its countdown even when no gift is due.
        return Settings.IsServerTime() && UnityEngine.Random.Range(0f, 1f) <= 0.1f;
    }

    /// <summary>
    /// Needs a second avatar.
    /// </summary>
    static bool NeedsSecondAvatar()
    {
        // While this holds, Activate pays exactly WinPrize.CoinsReq instead of a random 200 to 299
        // coins passed through rounding.
        return !Avatars.IsUnlockOwned(Avatars.OopsGirlIdx) && Coins.Total < WinPrize.CoinsReq;
    }
}
