/*
 * Menu camera with bloom on from Awake. It deactivates when play begins and reactivates on
 * restart. Opening the shop turns bloom off, and closing it turns bloom back on.
 */
using UnityEngine;

public class MainMenuCamera : GenericCamera {
	
	protected override void Awake () {
		base.Awake();

		BloomOn();
	}

	protected override void OnEnable () {
		base.OnEnable ();
		EventManager.OnPlay += Deactivate;
		EventManager.OnShop += OnShop;
		EventManager.OnShopClose += BloomOn;
		EventManager.OnRestart += Activate;
	}

	protected override void OnDisable () {
		base.OnDisable ();
		EventManager.OnPlay -= Deactivate;
		EventManager.OnShop -= OnShop;
		EventManager.OnShopClose -= BloomOn;
		EventManager.OnRestart -= Activate;
	}

	private void OnShop ( ShopEventArgs e ) {
		BloomOff();
	}
}
