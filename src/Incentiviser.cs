/*
 * Chooses which incentive buttons to show and spawns them. Select builds a priority-ordered list.
 * Spawn instantiates one prefab per entry, attaches the matching incentive component to the
 * prefab's button, then plays each entry tween with a gap. A completed challenge ends the
 * challenge instead. When nothing was selected, the first available of a shop offer, an avatar
 * trial, the compete menu or the share menu runs. Spawn is a coroutine and must be started from a
 * MonoBehaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Crystal;

/// <summary>
/// Randomise incentive buttons
/// </summary>
public static class Incentiviser
{
    /// <summary>
    /// Caps only the lower-priority slots; the first three checks in Select ignore it.
    /// </summary>
    const int Max = 3; // Maximum displayable incentives
    /// <summary>
    /// Seconds between successive button entry animations.
    /// </summary>
    static float IncentiveGap = 0.3f;

    public static IEnumerator Spawn(Transform parent, GameObject pfbIncentive)
    {
        List<Incent> incents = Select();

        // Instantiate prefabs to parent canvas and get tween collection
        TweenCollection[] tweenCols = new TweenCollection[incents.Count];
        for (int i = 0; i < incents.Count; i++)
        {
            // Instantiated without a parent and then attached with worldPositionStays false, so
            // the prefab keeps its local layout under the canvas.
            TweenCollection col = Object.Instantiate(pfbIncentive).GetComponent<TweenCollection>();
            col.transform.SetParent(parent.transform, false);
            tweenCols[i] = col;

            Incent incent = incents[i];
            // The component goes on the button's object because Incentive.Awake reads the Button
            // with GetComponent and finds the label through the parent.
            GameObject go = col.GetComponentInChildren<Button>().gameObject;
            switch (incent)
            {
                case Incent.DailyGift:
                    go.AddComponent<DailyGift>();
                    break;

                case Incent.EarnCoins:
                    go.AddComponent<EarnCoins>();
                    break;

                case Incent.FreeGift:
                    go.AddComponent<FreeGift>();
                    break;

                case Incent.LikeUs:
                    go.AddComponent<LikeUs>();
                    break;

                case Incent.Quest:
                    go.AddComponent<Quest>();
                    break;

                case Incent.WinPrize:
                    go.AddComponent<WinPrize>();
                    break;

                default:
                    LogWrap.LogError("Unhandled incentive type " + incent);
                    break;
            }
        }

        // Run button tweens in sequence
        for (int i = 0; i < tweenCols.Length; i++)
        {
            // Each button animates in and the loop then waits IncentiveGap, so three buttons take
            // 0.9 seconds.
            tweenCols[i].RunTweenIns();
            yield return new WaitForSeconds(IncentiveGap);
        }

        // In place of incentives
        if (Settings.Mode == GameMode.Challenge && Challenge.Completed)
        {
            EventManager.FireChallenge(new ChallengeEventArgs(Chal.End, Challenge.GetLogicalLevel()));
        }
        else if (incents.Count == 0)
        {
            // Only the first available alternative runs; the share menu is also skipped while
            // EveryplayManager.Record is set.
            if (Offer.IsAvailable())
            { Offer.Activate(); }
            else if (AvatarTrial.IsAvailable())
            { AvatarTrial.Activate(); }
            else if (CompeteMenu.IsAvailable())
            { EventManager.FireCompete(); }
            else if (!EveryplayManager.Record && ShareMenu.IsAvailable())
            { EventManager.FireShare(); }
        }
    }

    /// <summary>
    /// Returns list of incentive keys after determining enabled status.
    /// </summary>
    public static List<Incent> Select()
    {
        // FreeGift, WinPrize and DailyGift are listed whenever available; Quest, EarnCoins and
        // LikeUs only fill up to Max. For example, with FreeGift and DailyGift listed, an
        // available Quest takes the third slot.
        List<Incent> incents = new List<Incent>();

        // Free gift button with smallest interval timer is the main daily incentive
        if (FreeGift.IsAvailable() || FreeGift.IsReminder())
        { incents.Add(Incent.FreeGift); }

        // Prize machine gift
        if (WinPrize.IsAvailable())
        { incents.Add(Incent.WinPrize); }

        // Daily gift button
        if (DailyGift.IsAvailable())
        { incents.Add(Incent.DailyGift); }

        // Remaining incentives fill free slots in priority order
        if (incents.Count < Max && Quest.IsAvailable())
        { incents.Add(Incent.Quest); }

        // Once Max is reached, the && skips the IsAvailable call, and with it the random roll or,
        // for Quest, its PlayerPrefs write.
        if (incents.Count < Max && EarnCoins.IsAvailable())
        { incents.Add(Incent.EarnCoins); }

        if (incents.Count < Max && LikeUs.IsAvailable())
        { incents.Add(Incent.LikeUs); }

        return incents;
    }
}
