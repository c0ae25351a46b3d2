/*
 * Subscribes to offerwall events in OnEnable and removes the handler in OnDisable, so a disabled
 * or destroyed row never receives a callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopOwMenu : MonoBehaviour
{
    [SerializeField]
    private Image ImgItem;
    [SerializeField]
    private Sprite SprCoins;
    [SerializeField]
    private Sprite SprShields;
    private string PlacementId;

    private void OnEnable()
    {
        EventManager.OnOfferwall += OnOfferwall;
    }

    private void OnDisable()
    {
        EventManager.OnOfferwall -= OnOfferwall;
    }

    public void Set(string placementId)
    {
    }

    public void Open()
    {
    }

    private void OnOfferwall(OfferwallEventArgs e)
    {
    }
}
