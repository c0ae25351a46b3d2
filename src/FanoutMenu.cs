/*
 * A pop-out menu with record, shield, options and shop controls. It disables recording where the
 * recorder reports no support. It re-syncs the shield toggle with the shield count and the use
 * preference on wake and each time the shop closes, and it destroys itself once play starts. Its
 * click handlers only raise events or call into the shield store.
 */
using UnityEngine;
using UnityEngine.UI;

public class FanoutMenu : MonoBehaviour {
    [SerializeField] private Button BtnRecord;
    [SerializeField] private Toggle TglShield;
    public Crystal.TweenCollection TwnFanout;

    private void Awake() {
        if (!EveryplayManager.IsSupported()) {
            BtnRecord.interactable = false;
        }

        RefreshShield();
    }

    private void OnEnable() {
        EventManager.OnPlay += Deactivate;
        EventManager.OnShopClose += RefreshShield;
    }

    private void OnDisable() {
        EventManager.OnPlay -= Deactivate;
        EventManager.OnShopClose -= RefreshShield;
    }

    public void Deactivate() {
        Destroy(gameObject);
    }

    public void TweenIn() {
        TwnFanout.RunTweenIns();
    }

    public void TweenOut() {
        TwnFanout.RunTweenOuts();
    }

    private void RefreshShield() {
        TglShield.interactable = (Shields.Total > 0);
        // The toggle is on when shields are not in use, so its checked state is the inverse of the
        // preference.
        TglShield.isOn = !Shields.UseShield;
    }

    public void ClkOptions() {
        EventManager.FireOptions();
    }

    public void ClkRecord() {
        EventManager.FireRecord();
    }

    public void ClkShield() {
        // Negating isOn turns the inverted toggle back into the use-shield flag, matching the
        // mapping in RefreshShield; the event carries the same value.
        Shields.PlayEquip(!TglShield.isOn);
        EventManager.FireShield(new ShieldEventArgs(!TglShield.isOn));
    }

    public void ClkShop() {
        ShopItem[] items = {
            ShopItem.PackHero1,
            ShopItem.PackAnimal1,
            ShopItem.PackVillain1,
            ShopItem.Shield10,
            ShopItem.Shield100,
            ShopItem.Shield1000
        };

        EventManager.FireShop(new ShopEventArgs(items));
    }
}
