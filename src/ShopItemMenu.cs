using Crystal;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// One shop row. Set binds a ShopItem to a thumbnail, discount text, price label and store Product.
/// Every purchase event calls Set again with the same item. An owned item has its buy button
/// replaced by an owned icon. Owned means an unlocked avatar pack, or a non-consumable product with
/// a receipt. Buy passes the request to the tagged Shop and, for non-consumables, locks the button
/// at once with the locked sprite.
/// </summary>
public class ShopItemMenu : MonoBehaviour
{
    private Shop MgrShop;
    private ShopItem Item;
    /// <summary>
    /// May be null when the store has no product for the item. Every use checks for that first.
    /// </summary>
    private Product Prod;

    [SerializeField]
    private Image ImgItem;
    [SerializeField]
    private Text TxtDiscount;
    [SerializeField]
    private Button BtnBuy;
    [SerializeField]
    private Image ImgBuy;
    [SerializeField]
    private Sprite SprOwned;
    [SerializeField]
    private Sprite SprLocked;
    [SerializeField]
    private Sprite SprPurchase;
    [SerializeField]
    private Text TxtBuy;

    [SerializeField]
    private Sprite SprPackAnimal1;
    [SerializeField]
    private Sprite SprPackHero1;
    [SerializeField]
    private Sprite SprPackVillain1;
    [SerializeField]
    private Sprite SprShield10;
    [SerializeField]
    private Sprite SprShield100;
    [SerializeField]
    private Sprite SprShield1000;

    private void Awake()
    {
        MgrShop = GameObject.FindWithTag("Shop").GetComponent<Shop>();
    }

    private void OnEnable()
    {
        EventManager.OnPurchased += OnPurchased;
    }

    private void OnDisable()
    {
        EventManager.OnPurchased -= OnPurchased;
    }

    private void OnPurchased(PurchasedEventArgs e)
    {
        // Refreshes on any purchase, not just this row's, so ownership changes show up in every
        // visible row.
        Set(Item);
    }

    public void Set(ShopItem item)
    {
        Item = item;
        ImgItem.sprite = GetThumb(Item);
        TxtDiscount.text = Shop.GetDiscount(Item);
        string priceString = Shop.GetPriceString(Item);
        Prod = Shop.GetProduct(Item);

        // An empty price shows the purchase icon and no text. A price fills the text and leaves
        // the image as it was.
        if (string.IsNullOrEmpty(priceString))
        {
            ImgBuy.sprite = SprPurchase;
            ImgBuy.enabled = true;
            TxtBuy.text = string.Empty;
        }
        else
        {
            TxtBuy.text = priceString;
        }

        // Owned if the avatar pack is already unlocked, or if the store reports a non-consumable
        // with a receipt. Consumables never count as owned.
        if (Shop.IsAvatarPackUnlocked(item) || (Prod != null && 
            Prod.definition.type == ProductType.NonConsumable && Prod.hasReceipt))
        {
            DisableBuyButton(SprOwned);
        }
    }

    public void Buy()
    {
        MgrShop.BuyProduct(Item);

        // A non-consumable is locked right after the request, before any purchase event arrives.
        // Consumables stay buyable.
        if (Prod != null && Prod.definition.type == ProductType.NonConsumable)
        {
            DisableBuyButton(SprLocked);
        }
    }

    private Sprite GetThumb(ShopItem item)
    {
        Sprite spr = null;

        // Any item not listed logs an error and returns null, which leaves the row's image without
        // a sprite.
        switch (item)
        {
            case ShopItem.PackAnimal1:
                spr = SprPackAnimal1;
                break;
            case ShopItem.PackHero1:
                spr = SprPackHero1;
                break;
            case ShopItem.PackVillain1:
                spr = SprPackVillain1;
                break;
            case ShopItem.Shield10:
                spr = SprShield10;
                break;
            case ShopItem.Shield100:
                spr = SprShield100;
                break;
            case ShopItem.Shield1000:
                spr = SprShield1000;
                break;
            default:
                LogWrap.LogError("Could not find sprite for unhandled item " + item.ToString());
                break;
        }

        return spr;
    }

    /// <summary>
    /// Clears the price and shows the given icon. The image becomes a raycast target and gets a
    /// Selectable with no transition, so it keeps its look whatever the pointer does.
    /// </summary>
    private void DisableBuyButton(Sprite newIcon)
    {
        BtnBuy.interactable = false;
        TxtBuy.text = string.Empty;
        ImgBuy.sprite = newIcon;
        ImgBuy.enabled = true;
        ImgBuy.raycastTarget = true;
        var selectable = ImgBuy.gameObject.AddComponent<Selectable>();
        selectable.transition = Selectable.Transition.None;
    }
}
