/*
 * Drives the one button that either starts a run with the selected avatar or buys that avatar.
 * While the button is enabled, Refresh listens for avatar events and sets the icon, the price
 * label, whether the button can be clicked, and the Play flag, based on ownership and lock type.
 * ClkPlayBuy reads that flag. It either launches play through the Load coroutine or hands off to
 * PnlAvatars.PurchaseAvatar. Load raises events in a fixed order with frame yields in between,
 * then deactivates the main menu.
 */
using Crystal;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayBuy : MonoBehaviour
{

    [SerializeField]
    private MainMenu PnlMainMenu;
    [SerializeField]
    private AvatarPanel PnlAvatars;
    [SerializeField]
    private Image ImgPlay;
    [SerializeField]
    private Sprite SprPlay;
    [SerializeField]
    private Sprite SprPadlock;
    [SerializeField]
    private Sprite SprPurchase;
    [SerializeField]
    private Sprite SprDisabled;
    [SerializeField]
    private Text TxtBuy;
    private Button BtnPlay;
    /// <summary>
    /// Only Refresh sets this, and only to true for an owned avatar. Until the first avatar event
    /// it stays false, so a click goes to purchase.
    /// </summary>
    private bool Play;

    private void Awake()
    {
        BtnPlay = GetComponent<Button>();
    }

    private void OnEnable()
    {
        EventManager.OnAvatar += Refresh;
    }

    private void OnDisable()
    {
        EventManager.OnAvatar -= Refresh;
    }

    private void Refresh(AvatarEventArgs e)
    {
        if (e.Owned)
        {
            BtnPlay.interactable = true;
            ImgPlay.sprite = SprPlay;
            ImgPlay.enabled = true;
            TxtBuy.text = string.Empty;
            Play = true;
        }
        else if (e.Definition.Lock == AvatarLock.Gift)
        {
            // Gift-locked avatars are shown as non-interactable, so the disabled sprite must be
            // installed for that state to look right.
            AddDisabledState();
            BtnPlay.interactable = false;
            ImgPlay.sprite = SprPadlock;
            ImgPlay.enabled = true;
            TxtBuy.text = string.Empty;
            Play = false;
        }
        else
        {
            BtnPlay.interactable = true;
            TxtBuy.text = e.Price;
            Play = false;

            // With no price string, the purchase icon replaces the text. With a price, the image
            // is hidden so the label alone shows.
            if (string.IsNullOrEmpty(e.Price))
            {
                ImgPlay.sprite = SprPurchase;
                ImgPlay.enabled = true;
            }
            else
            {
                ImgPlay.enabled = false;
            }
        }
    }

    private void AddDisabledState()
    {
        // SpriteState is a struct, so it is copied, edited and assigned back. The check skips that
        // when the sprite is already set.
        if (BtnPlay.spriteState.disabledSprite != SprDisabled)
        {
            var state = BtnPlay.spriteState;
            state.disabledSprite = SprDisabled;
            BtnPlay.spriteState = state;
        }
    }

    public void ClkPlayBuy()
    {
        if (Play)
        {
            // A finished challenge shows the end message instead of starting another run.
            if ((Settings.Mode == GameMode.Challenge) && Challenge.Completed)
            {
                EventManager.FireModalMsg(new ModalMsgEventArgs(true, "ChWin", "ChEnd", ModalMsgId.None));
            }
            else if ((Settings.Mode == GameMode.Versus) && !PhotonNetwork.inRoom)
            {
                // Versus without a room fires the ante event instead of loading.
                EventManager.FireAnte();
            }
            else
            {
                StartCoroutine(Load());
            }
        }
        else
        {
            PnlAvatars.PurchaseAvatar();
        }
    }

    private IEnumerator Load()
    {
        EventManager.FirePrePlay();
        // Waits one frame so pre-play handlers run before the avatar is configured and its theme
        // preloaded.
        yield return null;

        PnlAvatars.ConfigureAvatar();
        ResourceNames.Preload(Avatars.GetActiveDefinition().Theme);
        yield return null;

        EventManager.FirePlay();

        // The intro runs only if it has not played yet, and never in Versus. Otherwise play goes
        // straight to the game.
        if (!PlayerIntro.Played && Settings.Mode != GameMode.Versus)
        {
            EventManager.FireIntro();
        }
        else
        {
            EventManager.FireGame();
        }

        EventManager.FirePostPlay();
        PnlMainMenu.Deactivate();
    }
}
