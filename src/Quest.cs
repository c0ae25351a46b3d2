/*
 * Shows the current quest from QuestTracker and pays its reward once the quest is complete, then
 * enforces a three-hour cooldown before another quest is offered. Awake refreshes the tracker
 * before base.Awake so the text key and completion state are ready. It then loads the last claim
 * time for the countdown. Activate stores the claim time, pays the reward, clears the tracker and
 * may schedule a reminder. IsAvailable also writes the first cooldown start when none is stored.
 */
using System;
using System.Collections;
using UnityEngine;
using Crystal;

/// <summary>
/// Complete a quest for a reward amount
/// </summary>
public class Quest : IncentiveTimed
{
    // Rewarding time
    static DateTime LastActivation;

    // Properties
    const int Cooldown = 10800; // 3hrs
    /// <summary>
    /// Localisation key of the countdown text, filled with hours, minutes and seconds.
    /// </summary>
    const string KeyNextQuest = "QNext";
    /// <summary>
    /// PlayerPrefs key holding the last claim time.
    /// </summary>
    const string KeyLastActivation = "ffc40200";

    /// <summary>
    /// Reminders are scheduled only for claims made between 05:00 and 18:00 local time of day.
    /// </summary>
    TimeSpan NotifyMin = new TimeSpan(5, 0, 0);
    TimeSpan NotifyMax = new TimeSpan(18, 0, 0);

    protected override void Awake()
    {
        // Creates a new quest when none is active; it must run before base.Awake, which reads
        // TextKey and IsComplete.
        QuestTracker.Refresh();

        base.Awake();

        // Refreshed on scene load
        LocIncentive.SetVars(QuestTracker.Status);

        GetComponentInChildren<IncentiveImg>().Set(IncentImg.Coin);

        // Read by the countdown loop; Activate overwrites it on each claim.
        LastActivation = GetLastActivation(KeyLastActivation);
    }

    void Start()
    {
        // IsComplete() to avoid running highlight when button is interactable for missing prize module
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
            // Show timer if cooldown in-progress
            if (!IsCooldownComplete(KeyLastActivation, Cooldown))
            {
                // Set cooldown time remaining based on interval
                int cooldown = CooldownRemaining(LastActivation, Cooldown);
                // Split the same way as in FreeGift, e.g. 7200 seconds shows 2 hours, 0 minutes
                // and 0 seconds.
                if (cooldown > 0)
                {
                    TimeSpan remaining = new TimeSpan(0, 0, cooldown);
                    LocIncentive.SetVars(remaining.Hours, remaining.Minutes, remaining.Seconds);

                    // Change key
                    if (!LocIncentive.GetKey().Equals(KeyNextQuest))
                    { LocIncentive.SetKey(KeyNextQuest); }
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }

    protected override string GetTextKey()
    { return QuestTracker.TextKey; }

    /// <summary>
    /// The button is enabled only once the tracked progress reaches its target.
    /// </summary>
    protected override bool IsComplete()
    { return QuestTracker.IsComplete(); }

    /// <summary>
    /// Touch button to handle reward.
    /// </summary>
    protected override void Activate()
    {
        // Claim time on the same startup-based clock that IncentiveTimed compares against.
        LastActivation = Settings.StartupTime.AddSeconds(Time.realtimeSinceStartup);
        SetLastActivation(KeyLastActivation, LastActivation);

        // Pays the amount fixed when the quest was generated.
        EventManager.FireCoinShower(new CoinShowerEventArgs(QuestTracker.RewardAmt, 0, true));
        FireReward();

        // Clearing sets Target to 0, so the next Refresh generates a new quest.
        QuestTracker.Clear();
        StopHighlight();

        // Util.IsInRange checks the current local time of day against NotifyMin and NotifyMax;
        // outside that window no reminder is scheduled.
        if (Util.IsInRange(DateTime.Now.TimeOfDay, NotifyMin, NotifyMax))
        { Notify.Schedule(Cooldown, "NotifQuest"); }
    }

    /// <summary>
    /// Returns true if cooldown passed or complete.
    /// </summary>
    public static bool IsAvailable()
    {
        // Ensure when quest animated in that cooldown time begins
        if (Settings.IsServerTime() && !PlayerPrefs.HasKey(KeyLastActivation))
        { SetLastActivation(KeyLastActivation, Settings.StartupTime); }

        // Available once three hours have passed since the stored time, or earlier when an active
        // quest is complete; both paths need server time.
        return IsCooldownComplete(KeyLastActivation, Cooldown) || (Settings.IsServerTime() && QuestTracker.IsActive() && QuestTracker.IsComplete());
    }
}
