using Crystal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shop screen. Populate creates one row prefab per item under the panel, then starts a scroll of
/// the scrollbar. While open, the EventSystem drag threshold is raised. Deactivate restores it,
/// re-fires avatar selection when the current avatar's unlock is owned, fires shop close and
/// destroys the screen.
/// </summary>
public class ShopMenu : BackMenu
{
    [SerializeField]
    private Scrollbar ScbShopItems;
    [SerializeField]
    private Transform PnlShopItems;
    [SerializeField]
    private ShopItemMenu PfbShopItemMenu;
    [SerializeField]
    private ShopOwMenu PfbShopOwMenu;
    /// <summary>
    /// The threshold saved in Awake. Deactivate must run for it to be restored.
    /// </summary>
    private int DefaultPdt;

    protected override void Awake()
    {
        base.Awake();
        OverridePixelThreshold();
    }

    public void Deactivate()
    {
        if (Avatars.IsUnlockOwned(Avatars.Idx))
        {
            Avatars.FireNewSelection();
        }

        RestorePixelThreshold();
        EventManager.FireShopClose();
        Destroy(gameObject);
    }

    public void Populate(ShopItem[] items, string offerwallPid = null)
    {
        for (int i = 0; i < items.Length; ++i)
        {
            GameObject menu = Instantiate(PfbShopItemMenu.gameObject);
            menu.transform.SetParent(PnlShopItems, false);
            // Each row binds its item at once and subscribes for purchase refreshes once it is
            // enabled.
            menu.GetComponent<ShopItemMenu>().Set(items[i]);
        }

        StartCoroutine(Util.ScrollAfter(2, ScbShopItems, 0.0f));
    }

    private void OverridePixelThreshold()
    {
        DefaultPdt = EventSystem.current.pixelDragThreshold;
        // One twenty-fifth of the shorter screen side, using integer division. For 1080x1920 that
        // is 1080/25 = 43 px.
        EventSystem.current.pixelDragThreshold = Mathf.Min(Screen.width, Screen.height) / 25;
    }

    private void RestorePixelThreshold()
    {
        EventSystem.current.pixelDragThreshold = DefaultPdt;
    }
}
