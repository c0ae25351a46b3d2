using Crystal;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers a revive after a loss, paid for by a rewarded video or by one shield. Awake disables the
/// choices that can't be used, resets the ad cooldown and fires an offer event. A successful video
/// or a shield payment sets DoRevive, fires a reward event and runs the outgoing tweens. Deactivate
/// then either counts a claim and teleports the player, or fires game over, and in both cases
/// destroys the menu.
/// </summary>
public class ReviveMenu : BackMenu
{
    private const string VIDEO_REVIVE_PID = "video_revive";

    [SerializeField]
    private Button BtnAd;
    [SerializeField]
    private Button BtnShield;
    [SerializeField]
    private TweenCollection TwnCol;
    [SerializeField]
    private AudioClip ClpShield;
    private AudioSource AudSrc;
    /// <summary>
    /// Defaults to false, so closing without paying leads to game over in Deactivate.
    /// </summary>
    private bool DoRevive;

    protected override void Awake()
    {
        base.Awake();

        // The shield button is only usable while at least one shield remains, and PayShield spends
        // one without checking.
        if (Shields.Total <= 0)
        {
            BtnShield.interactable = false;
        }

        if (!AdManager.IsSupported() || !AdManager.IsVideoReady(VIDEO_REVIVE_PID))
        {
            BtnAd.interactable = false;
        }

        AudSrc = GetComponent<AudioSource>();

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

    public void Deactivate()
    {
        if (DoRevive)
        {
            Revive.Claims++;
            EventManager.FireTeleport();
        }
        else
        {
            EventManager.FireGameOver();
        }

        Destroy(gameObject);
    }

    public void PayAd()
    {
        PlayAd();
    }

    private void PlayAd()
    {
        // Readiness is checked again at click time. If no video is ready, the button is disabled
        // and the click does nothing else.
        if (AdManager.IsVideoReady(VIDEO_REVIVE_PID))
        {
            AdManager.ShowVideo(VIDEO_REVIVE_PID);
        }
        else
        {
            BtnAd.interactable = false;

            LogWrap.LogError("Ad could not be played - was not ready");
        }
    }

    private void OnVideoEnd(VideoEndEventArgs e)
    {
        // Only a successful video grants the revive. Any other result leaves the menu open.
        if (e.Result == VideoResult.Succeeded)
        {
            DoRevive = true;

            FireReward();

            TwnCol.RunTweenOuts();
        }
    }

    public void PayShield()
    {
        Shields.Subtract(1);
        AudioWrap.Play(AudCat.Sfx, AudSrc, ClpShield);

        DoRevive = true;

        FireReward();

        TwnCol.RunTweenOuts();
    }

    private void FireOffer()
    {
        // The offer and reward events are keyed by the lowercased class name, here "revivemenu".
        EventManager.FireOffer(new OfferEventArgs(GetType().Name.ToLower()));
    }

    private void FireReward()
    {
        EventManager.FireReward(new RewardEventArgs(GetType().Name.ToLower()));
    }
}
