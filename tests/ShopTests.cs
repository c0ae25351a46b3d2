/*
 * Builds the store half of the Main scene in code and drives the shop's purchase flows end to end
 * through the engine host's frame loop. StoreScene creates each object either inactive or as a
 * prefab, fills serialized fields by name through Wire, and only then activates it, so Awake and
 * Start run with every field set. Its static fields are overwritten by each Build and read by the
 * tests afterwards. Each test arms the stubbed purchasing module with a paid or unpaid answer,
 * triggers a buy through a menu, advances frames, and checks saved prefs, open menus and analytics
 * events.
 */
using System;
using System.Collections;
using System.Linq;
using Crystal;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Main scene's store side as the editor holds it: camera, event system, top bar (Coins, Shields), the canvas with
/// its main, modal, wait, fan-out, options, shop and shield-shower prefabs, and the Shop. Shared by the avatar tests.
/// </summary>
internal static class StoreScene
{
	/// <summary>
	/// Set by Build. Open and Modals search this canvas's children, so they work only after Build
	/// has run.
	/// </summary>
	public static MainCanvas Canvas;
	public static Shop Shop;
	/// <summary>
	/// Three distinct sprite instances handed to the shop item prefab. Tests compare them by
	/// reference with Assert.Same to learn which state a buy button shows.
	/// </summary>
	public static Sprite Owned, Locked, Buy;

	/// <summary>Builds the scene (Settings.Init runs in MainCanvas.Awake) and runs frames past the store's start-up.</summary>
	public static void Build(int frames = 10)
	{
		// The player has seen this version's What's New modal.
		PlayerPrefs.SetString("ffc90000", Crypto.EncryptInt32(Settings.Version));
		Owned = new Sprite();
		Locked = new Sprite();
		Buy = new Sprite();
		// Tagged MainCamera so that lookups of the main camera by tag find this object.
		new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";
		new GameObject("EventSystem", typeof(EventSystem));
		// The top bar stays inactive until its children are wired, so Coins and Shields wake with
		// their tween links already set.
		GameObject bar = Inactive("TopBar");
		GameObject coins = Under(bar, "Coins", typeof(Text), typeof(TweenCollection));
		Wire(coins.AddComponent<Coins>(), "TwnCoinsLink", coins.GetComponent<TweenCollection>());
		GameObject shields = Under(bar, "Shields", typeof(Text), typeof(AudioSource), typeof(TweenCollection));
		Wire(shields.AddComponent<Shields>(), "TwnShieldsLink", shields.GetComponent<TweenCollection>());

		// The canvas is also built inactive. MainCanvas.Awake runs only at SetActive(true) below,
		// after every prefab field has been wired.
		GameObject canvas = Inactive("MainCanvas", typeof(RectTransform), typeof(CanvasScaler));
		canvas.tag = "MainCanvas";
		Canvas = canvas.AddComponent<MainCanvas>();
		MainMenu main = Pfb<MainMenu>("MainMenu", typeof(Image));
		Wire(main, "TfmTitle", main.transform, "ImgMode", main.GetComponent<Image>(), "LocMode", Part<LocText>(main, "TxtMode", typeof(Text)));
		ModalMsgMenu modal = Pfb<ModalMsgMenu>("ModalMsgMenu", typeof(Text));
		Wire(modal, "TxtTitle", modal.GetComponent<Text>(), "TxtBody", Part<Text>(modal, "TxtBody"));
		WaitMenu wait = Pfb<WaitMenu>("WaitMenu");
		wait.tag = "WaitMenu";
		FanoutMenu fan = Pfb<FanoutMenu>("FanoutMenu", typeof(TweenCollection));
		fan.TwnFanout = fan.GetComponent<TweenCollection>();
		Wire(fan, "BtnRecord", Part<Button>(fan, "BtnRecord"), "TglShield", Part<Toggle>(fan, "TglShield"));
		OptionsMenu options = Pfb<OptionsMenu>("OptionsMenu", typeof(Text));
		Wire(options, "TxtVersion", options.GetComponent<Text>(), "TglHighDetail", Part<Toggle>(options, "TglHighDetail"),
			"TglMusic", Part<Toggle>(options, "TglMusic"), "TglNotify", Part<Toggle>(options, "TglNotify"), "TglSfx", Part<Toggle>(options, "TglSfx"));
		Wire(Canvas, "PfbMainMenu", main, "PfbModalMsgMenu", modal, "PfbWaitMenu", wait, "PfbFanoutMenu", fan, "PfbOptionsMenu", options,
			"PfbShopMenu", ShopMenuPrefab(), "PfbShieldShower", ShieldShowerPrefab());
		// Activation order is bar, then canvas, then the Shop, which is created only after both
		// are awake.
		bar.SetActive(true);
		canvas.SetActive(true);
		Shop = new GameObject("Shop").AddComponent<Shop>();
		Shop.tag = "Shop";
		// These frames let the store's start-up finish. Build(0) runs none, which leaves the store
		// uninitialised; ABuyBeforeTheStoreIsUpShowsErrStoreAndStartsIt depends on that.
		EngineHost.Frames(frames);
	}

	/// <summary>Sets serialized fields as the inspector would: name, value, name, value...</summary>
	public static void Wire(object target, params object[] fields)
	{
		// Steps two at a time, so fields[i] must be a string field name and fields[i + 1] its
		// value. An odd count throws on the last name, and a non-string name throws
		// InvalidCastException.
		for (int i = 0; i < fields.Length; i += 2) { Host.Set(target, (string)fields[i], fields[i + 1]); }
	}

	/// <summary>
	/// The object is deactivated before its components are added, so none of them gets Awake until
	/// the caller activates it.
	/// </summary>
	public static GameObject Inactive(string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in types) { go.AddComponent(t); }
		return go;
	}

	/// <summary>A scene object under a parent that is still inactive, so its fields are set before it wakes.</summary>
	public static GameObject Under(GameObject parent, string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (Type t in types) { go.AddComponent(t); }
		return go;
	}

	/// <summary>A prefab holding T: it runs nothing until instantiated.</summary>
	public static T Pfb<T>(string name, params Type[] more) where T : Component
	{
		// Components are added in this order: RectTransform, then the extra types, then T last.
		// For example, Pfb<ModalMsgMenu>("ModalMsgMenu", typeof(Text)) yields RectTransform, Text,
		// ModalMsgMenu.
		return EngineHost.Prefab(name, null, new[] { typeof(RectTransform) }.Concat(more).Append(typeof(T)).ToArray()).GetComponent<T>();
	}

	/// <summary>A part of a prefab, holding T.</summary>
	public static T Part<T>(Component parent, string name, params Type[] more) where T : Component
	{
		// The part is built as its own prefab and then parented, so it stays dormant along with
		// the prefab root.
		T part = Pfb<T>(name, more);
		part.transform.SetParent(parent.transform, false);
		return part;
	}

	public static T[] Open<T>() where T : Component
	{
		// GetComponentsInChildren skips inactive children by default, so closed or hidden menus
		// are not counted.
		return Canvas.GetComponentsInChildren<T>();
	}

	/// <summary>The bodies of the modal messages on screen.</summary>
	public static string[] Modals()
	{
		// Reads each open modal's wired TxtBody field and returns its text, in the canvas's child
		// order.
		return Open<ModalMsgMenu>().Select(m => ((Text)Host.Get(m, "TxtBody")).text).ToArray();
	}

	public static bool SavedUnlock(int idx)
	{
		// Decodes the saved bits at the full Avatars.UnlocksSize length and indexes them. An idx
		// outside that range throws.
		return Crypto.DecryptBitArray(PlayerPrefs.GetString("ffc80000"), Avatars.UnlocksSize)[idx];
	}

	public static int SavedShields()
	{
		// A missing key counts as zero shields, so an unpaid test can compare against 0 even
		// before anything has been saved.
		return PlayerPrefs.HasKey("ffc60000") ? Crypto.DecryptInt32(PlayerPrefs.GetString("ffc60000")) : 0;
	}

	public static void SaveUnlocks(params int[] idxs)
	{
		// Sets only the given indices on a fresh array of full size. Duplicates are harmless, and
		// an index at or past UnlocksSize throws.
		BitArray bits = new BitArray(Avatars.UnlocksSize);
		foreach (int i in idxs) { bits[i] = true; }
		PlayerPrefs.SetString("ffc80000", Crypto.EncryptBitArray(bits));
	}

	public static string[] Purchases()
	{
		// Returns the product ids of every ob.purchase analytics event, in the order logged. Tests
		// use this to check that only paid buys are reported, and each only once.
		return Analytics.Events.Where(e => e.Name == "ob.purchase").Select(e => (string)e.Data["productid"]).ToArray();
	}

	private static ShopMenu ShopMenuPrefab()
	{
		// The item prefab is built first because the menu's PfbShopItemMenu field points at it.
		// Its three sprites come from the fields Build assigned earlier.
		ShopItemMenu item = Pfb<ShopItemMenu>("ShopItemMenu", typeof(Image));
		Button btn = Part<Button>(item, "BtnBuy", typeof(Image));
		Wire(item, "ImgItem", item.GetComponent<Image>(), "TxtDiscount", Part<Text>(item, "TxtDiscount"), "BtnBuy", btn, "ImgBuy", btn.GetComponent<Image>(),
			"TxtBuy", Part<Text>(btn, "TxtBuy"), "SprOwned", Owned, "SprLocked", Locked, "SprPurchase", Buy);
		ShopMenu menu = Pfb<ShopMenu>("ShopMenu");
		Wire(menu, "ScbShopItems", Part<Scrollbar>(menu, "ScbShopItems"), "PnlShopItems", Part<Image>(menu, "PnlShopItems").transform, "PfbShopItemMenu", item);
		return menu;
	}

	private static CurrencyShower ShieldShowerPrefab()
	{
		// The icon's parts are set as public fields rather than through Wire. The same one-clip
		// array serves as both the spawn sound and the collect sound.
		CurrencyIcon icon = Pfb<CurrencyIcon>("CurrencyIcon");
		icon.Rct = icon.GetComponent<RectTransform>();
		icon.TwnFx = Part<TweenCollection>(icon, "Fx", typeof(Image));
		icon.TwnIcon = Part<TweenCollection>(icon, "Icon", typeof(Image));
		icon.ImgFx = icon.TwnFx.GetComponent<Image>();
		icon.ImgIcon = icon.TwnIcon.GetComponent<Image>();
		CurrencyShower shower = Pfb<CurrencyShower>("ShieldShower", typeof(TweenCollection));
		AudioClip[] clips = { Resources.Load<AudioClip>("Audio/Shield") };
		Wire(shower, "Type", Currency.Shield, "PfbCurrency", icon, "PfbCurrencyAmt", Part<Text>(shower, "Amt").gameObject, "ClpSpawn", clips, "ClpCollect", clips);
		return shower;
	}
}

public class ShopTests
{
	/// <summary>
	/// xUnit creates a new instance for every test, so Host.Fresh runs before each one.
	/// </summary>
	public ShopTests() { Host.Fresh(); }

	private static Text Txt(object menu, string field) { return (Text)Host.Get(menu, field); }

	private static Image BuyImage(ShopItemMenu item) { return (Image)Host.Get(item, "ImgBuy"); }

	/// <summary>
	/// Reads the button's interactable flag, which is how the tests tell an offered item from an
	/// owned one.
	/// </summary>
	private static bool Buyable(ShopItemMenu item) { return ((Button)Host.Get(item, "BtnBuy")).interactable; }

	//---------------------------------------------------------------------------------------------------------
	// The jobs, each from its start

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void StoreStartsUpWithEveryProductTheGameSells(bool xiaomi)
	{
		// Both values of this Settings flag are run, so the catalogue is checked either way.
		Settings.Xiaomi = xiaomi;
		StoreScene.Build();
		Assert.True(Shop.IsInit());
		// Avatars 0 and 1 have no product. Every avatar from index 2 up has a non-consumable one.
		for (int i = 0; i < Avatars.GetTotal(); i++)
		{
			Product p = Shop.GetProduct(i);
			Assert.Equal(i >= 2, p != null);
			Assert.True(p == null || p.definition.type == ProductType.NonConsumable);
		}
		foreach (ShopItem item in Enum.GetValues(typeof(ShopItem)))
		{
			// Items from Shield10 onward in enum order are consumable; the packs before it are
			// non-consumable.
			Assert.Equal(item >= ShopItem.Shield10 ? ProductType.Consumable : ProductType.NonConsumable, Shop.GetProduct(item).definition.type);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PlayBuyOnAnAvatarNotOwnedBuysItOnlyWhenPaid(bool paid)
	{
		// Saves an encrypted 5 under this key before the scene builds. The assertions below then
		// expect index 5 to be the avatar bought, reported as avatar005.
		PlayerPrefs.SetString("ffc10000", Crypto.EncryptInt32(5));
		AvatarScene.Build();
		string before = PlayerPrefs.GetString("ffc80000");
		Assert.Equal("$0.99", AvatarScene.BuyText.text);

		// The outcome is armed before the click. In both outcomes the wait menu is open straight
		// after the click and gone two frames later.
		StandardPurchasingModule.ArmNextPurchase(paid);
		AvatarScene.PlayBuy.ClkPlayBuy();
		Assert.Single(StoreScene.Open<WaitMenu>());
		EngineHost.Frames(2);
		Assert.Empty(StoreScene.Open<WaitMenu>());
		Assert.Equal(paid, StoreScene.SavedUnlock(5));
		// When unpaid, the whole saved unlock string must be unchanged, not just bit 5.
		Assert.True(paid || before == PlayerPrefs.GetString("ffc80000"));
		Assert.Equal(paid, (bool)Host.Get(AvatarScene.PlayBuy, "Play"));
		// Once the avatar is owned, the buy label clears to an empty string. Unpaid, it keeps the
		// price.
		Assert.Equal(paid ? "" : "$0.99", AvatarScene.BuyText.text);
		Assert.Equal(paid ? new[] { "avatar005" } : new string[0], StoreScene.Purchases());
		Assert.Empty(StoreScene.Modals());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FanoutShopBuysAPackAndItsButtonShowsTheAnswer(bool paid)
	{
		StoreScene.Build();
		EventManager.FireFanout();
		// The fan-out's shop lists the three packs and then the three shield sizes, in that order,
		// so items[1] is the animal pack.
		StoreScene.Open<FanoutMenu>().Single().ClkShop();
		ShopItemMenu[] items = StoreScene.Open<ShopItemMenu>();
		Assert.Equal(new[] { ShopItem.PackHero1, ShopItem.PackAnimal1, ShopItem.PackVillain1, ShopItem.Shield10, ShopItem.Shield100, ShopItem.Shield1000 },
			items.Select(i => (ShopItem)Host.Get(i, "Item")));
		string before = PlayerPrefs.GetString("ffc80000");

		StandardPurchasingModule.ArmNextPurchase(paid);
		items[1].Buy();
		// Straight after Buy, before any frame has run, the button already shows the Locked
		// sprite.
		Assert.Same(StoreScene.Locked, BuyImage(items[1]).sprite);
		EngineHost.Frames(2);
		// These are the avatar indices the animal pack unlocks, all checked together: paid sets
		// all eight, and unpaid leaves the saved string untouched.
		int[] animals = { 4, 5, 8, 15, 25, 27, 28, 29 };
		Assert.All(animals, i => Assert.Equal(paid, StoreScene.SavedUnlock(i)));
		Assert.True(paid || before == PlayerPrefs.GetString("ffc80000"));
		// Heard through OnPurchased: a paid pack shows owned; an unpaid one stays locked while the menu is open.
		Assert.Same(paid ? StoreScene.Owned : StoreScene.Locked, BuyImage(items[1]).sprite);
		// The bought pack's button is no longer interactable in either outcome, while the
		// neighbouring pack stays buyable.
		Assert.False(Buyable(items[1]));
		Assert.True(Buyable(items[0]));
		Assert.Empty(StoreScene.Open<WaitMenu>());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ShieldsBuyButtonSellsAHundredShieldsThroughTheShower(bool paid)
	{
		StoreScene.Build();
		// The top bar's Shields buy opens a shop holding only the three shield sizes, so items[1]
		// is the hundred pack.
		UnityEngine.Object.FindObjectOfType<Shields>().ClkBuy();
		ShopItemMenu[] items = StoreScene.Open<ShopItemMenu>();
		Assert.Equal(3, items.Length);

		StandardPurchasingModule.ArmNextPurchase(paid);
		items[1].Buy();
		EngineHost.Frame();
		// One frame after a paid buy a shower is open, but Total is still 0. The total reaches 100
		// only while the shower plays out over the next 300 frames.
		Assert.Equal(paid ? 1 : 0, StoreScene.Open<CurrencyShower>().Length);
		Assert.Equal(0, Shields.Total);
		EngineHost.Frames(300);
		Assert.Equal(paid ? 100 : 0, Shields.Total);
		Assert.Equal(paid ? 100 : 0, StoreScene.SavedShields());
		Assert.Equal(paid ? "100" : "0", UnityEngine.Object.FindObjectOfType<Shields>().GetComponent<Text>().text);
		// A consumable stays buyable after it has been purchased.
		Assert.True(Buyable(items[1]));
		Assert.Equal(paid ? new[] { "shield100" } : new string[0], StoreScene.Purchases());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RestorePurchasesRedeliversOnAppleOnly(bool apple)
	{
		StoreScene.Build();
		// A paid pack is bought first so that the restore has something to redeliver.
		StandardPurchasingModule.ArmNextPurchase(true);
		StoreScene.Shop.BuyProduct(ShopItem.PackHero1);
		EngineHost.Frames(2);
		// The platform is switched after the purchase. Only the iPhone player shows the RestoreT
		// modal.
		Application.platform = apple ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
		EventManager.FireOptions();

		StoreScene.Open<OptionsMenu>().Single().ClkRestorePurchases();
		EngineHost.Frame();
		Assert.Equal(apple ? new[] { Loc.Get("RestoreT") } : new string[0], StoreScene.Modals());
		Assert.Empty(StoreScene.Open<WaitMenu>());
		Assert.True(Shop.IsAvatarPackUnlocked(ShopItem.PackHero1));
		// A restored purchase is not reported to analytics again.
		Assert.Equal(new[] { "packhero1" }, StoreScene.Purchases());
		Assert.Empty(EngineHost.Exceptions);
	}

	//---------------------------------------------------------------------------------------------------------
	// Rules and error paths

	[Fact]
	public void ABuyBeforeTheStoreIsUpShowsErrStoreAndStartsIt()
	{
		// No frames run, so the store is still starting when the shop opens. Its button shows the
		// Buy sprite with an empty label.
		StoreScene.Build(0);
		UnityEngine.Object.FindObjectOfType<Shields>().ClkBuy();
		ShopItemMenu item = StoreScene.Open<ShopItemMenu>()[0];
		Assert.Same(StoreScene.Buy, BuyImage(item).sprite);
		Assert.Equal("", Txt(item, "TxtBuy").text);

		StandardPurchasingModule.ArmNextPurchase(true);
		item.Buy();
		// Ten frames later the buy has failed with ErrStore, the store has finished starting, and
		// no shields were granted.
		EngineHost.Frames(10);
		Assert.Equal(new[] { Loc.Get("ErrStore") }, StoreScene.Modals());
		Assert.True(Shop.IsInit());
		Assert.Equal(0, StoreScene.SavedShields());
		Assert.Empty(StoreScene.Open<CurrencyShower>());
	}

	[Theory]
	[InlineData(true, ShopItem.PackHero1, "-50%")]
	[InlineData(true, ShopItem.Shield100, "-33%")]
	[InlineData(false, ShopItem.PackHero1, "-88%")]
	[InlineData(false, ShopItem.Shield10, "")]
	[InlineData(false, ShopItem.Shield100, "-90%")]
	[InlineData(false, ShopItem.Shield1000, "-99%")]
	public void AnItemShowsItsStorePriceAndDiscount(bool editor, ShopItem item, string discount)
	{
		StoreScene.Build();
		// isEditor is set after Build but before FireShop, so it applies to the menu that the
		// event builds.
		Application.isEditor = editor;
		EventManager.FireShop(new ShopEventArgs(new[] { item }));
		ShopItemMenu menu = StoreScene.Open<ShopItemMenu>().Single();
		Assert.Equal(discount, Txt(menu, "TxtDiscount").text);
		Assert.Equal("$0.99", Txt(menu, "TxtBuy").text);
	}

	[Fact]
	public void OwnedPacksShowOwnedAndAreNeverOffered()
	{
		// With these indices saved, all three packs count as owned. The first three items are
		// therefore not buyable and show Owned, while the shields stay buyable.
		StoreScene.SaveUnlocks(0, 2, 3, 4, 5, 8, 10, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 27, 28, 29, 31);
		StoreScene.Build();
		EventManager.FireFanout();
		StoreScene.Open<FanoutMenu>().Single().ClkShop();
		ShopItemMenu[] items = StoreScene.Open<ShopItemMenu>();
		Assert.Equal(new[] { false, false, false, true, true, true }, items.Select(Buyable));
		Assert.All(items.Take(3), i => Assert.Same(StoreScene.Owned, BuyImage(i).sprite));
		// The shop is closed and a frame run before each offer, so exactly one item menu is open
		// at a time.
		StoreScene.Open<ShopMenu>().Single().Deactivate();
		EngineHost.Frame();

		// Ten offers in a row, each of them Shield10 or Shield100, never a pack and never
		// Shield1000.
		for (int n = 0; n < 10; n++)
		{
			Offer.Activate();
			ShopItemMenu offered = StoreScene.Open<ShopItemMenu>().Single();
			Assert.Contains((ShopItem)Host.Get(offered, "Item"), new[] { ShopItem.Shield10, ShopItem.Shield100 });
			StoreScene.Open<ShopMenu>().Single().Deactivate();
			EngineHost.Frame();
		}
	}

	[Theory]
	[InlineData(PurchaseFailureReason.DuplicateTransaction, null, true)]
	[InlineData(PurchaseFailureReason.Unknown, "ErrStore", false)]
	[InlineData(PurchaseFailureReason.PurchasingUnavailable, "ErrPurchUn", false)]
	[InlineData(PurchaseFailureReason.UserCancelled, null, false)]
	public void AFailedPurchaseAnswersByItsReason(PurchaseFailureReason reason, string modal, bool granted)
	{
		StoreScene.Build();
		// Opens the wait menu for the product as a buy would, so the failure path has a wait menu
		// to close.
		EventManager.FireWait(new WaitEventArgs(true, "packvillain1"));
		// The store's answer to the listener.
		StoreScene.Shop.OnPurchaseFailed(Shop.GetProduct(ShopItem.PackVillain1), reason);
		EngineHost.Frame();
		Assert.Equal(modal == null ? new string[0] : new[] { Loc.Get(modal) }, StoreScene.Modals());
		Assert.Empty(StoreScene.Open<WaitMenu>());
		// These are the avatar indices the villain pack unlocks.
		Assert.All(new[] { 13, 16, 20, 21, 22, 23, 24, 31 }, i => Assert.Equal(granted, StoreScene.SavedUnlock(i)));
		Assert.Empty(StoreScene.Purchases());
	}
}
