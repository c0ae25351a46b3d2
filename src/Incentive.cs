/*
 * Base behaviour for an incentive button. Awake finds the sibling Text with its tween and
 * localisation components, sets the text key, and enables the button from IsComplete. Subclasses
 * override GetTextKey, IsComplete and Activate, and base Awake calls the first two, so any state
 * they read must be ready before base.Awake runs. A press always disables the button before
 * Activate, so a subclass must enable it again itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Crystal;

/// <summary>
/// Abstract incentive button
/// </summary>
public class Incentive : MonoBehaviour
{
    /// <summary>
    /// Rounding step that subclasses use for random coin rewards.
    /// </summary>
    public const int CoinRounding = 10;

    Text TxtIncentive;
    TweenCollection TwnText;
    protected LocText LocIncentive;
    protected Button BtnIncentive;

    protected virtual void Awake()
    {
        // Searched from the parent, so the label can sit beside the button; the first Text found
        // is used.
        TxtIncentive = transform.parent.GetComponentInChildren<Text>();
        TwnText = TxtIncentive.GetComponent<TweenCollection>();
        LocIncentive = TxtIncentive.GetComponent<LocText>();
        LocIncentive.SetKey(GetTextKey());

        BtnIncentive = GetComponent<Button>();
        // Virtual call into the subclass, e.g. FreeGift is enabled only when its IsAvailable is
        // true.
        BtnIncentive.interactable = IsComplete();
        BtnIncentive.onClick.AddListener(ClkIncentive);                     
    }

    public void ClkIncentive()
    {
        // Disabled before Activate, so further taps are ignored until a subclass enables the
        // button again.
        BtnIncentive.interactable = false;
        Activate();
    }                  

    protected void FireOffer()
    {
        // The event name is the lower-cased runtime type name, e.g. likeus for LikeUs.
        EventManager.FireOffer(new OfferEventArgs(GetType().Name.ToLower()));
    }

    protected void FireReward()
    {
        EventManager.FireReward(new RewardEventArgs(GetType().Name.ToLower()));
    }

    protected void RunHighlight()
    { TwnText.RunTweenLoops(); }

    protected void StopHighlight()
    {
        TwnText.StopTweenLoops();
        // Resets the colour that the highlight tweens may have left on the text.
        TxtIncentive.color = Color.white;
    }

    /// <summary>
    /// Base defaults: an empty key and a button that is never complete, so it stays disabled.
    /// </summary>
    protected virtual string GetTextKey()
    { return string.Empty; }

    protected virtual bool IsComplete()
    { return false; }

    protected virtual void Activate()
    { }
}
