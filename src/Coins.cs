/*
 * Holds the coin total statically, persisted through Crypto in PlayerPrefs and mirrored into a
 * Text label. The static label and tween are assigned in Awake, so Refresh, Add and Subtract need
 * an instance awake first.
 */
using UnityEngine;
using UnityEngine.UI;
using Crystal;

public class Coins : MonoBehaviour {

	// Dynamic
	public static int Total { get; private set; }
	public static int Mult {
		get { return Avatars.IsUnlockOwned(Avatars.PiggyBankIdx) ? 2 : 1; }
	}
	[SerializeField] private TweenCollection TwnCoinsLink;
	private static TweenCollection TwnCoins;

	// Found
	private static Text TxtCoins;

	// Static
	private const int MaxCoins = 999999;
	public const int Mega = 5;

	private void Awake() {
		Total = Get();
		TxtCoins = GetComponent<Text>();
		TwnCoins = TwnCoinsLink;
	}

	private void Start() {
		Refresh(false);
	}

	public static void Refresh(bool animate) {
		TxtCoins.text = Total.ToString();
		if (animate) {
			TwnCoins.RunTweenLoops();
		}
	}

	private static int Get() {
		return PlayerPrefs.HasKey("ffc20000") ? Crypto.DecryptInt32(PlayerPrefs.GetString("ffc20000")) : 0;
	}
	private static void Set() {
		PlayerPrefs.SetString("ffc20000", Crypto.EncryptInt32(Total));
	}

	public static void Add(int num) {
		int coins = Total + num;
		// Capped at MaxCoins: 999990 plus 20 stores 999999.
		Total = coins > MaxCoins ? MaxCoins : coins;
		Set();
		// Adding plays the tween loops, whereas subtracting only updates the text.
		Refresh(true);
	}

	public static void Subtract(int num) {
		// Refused when the result would go negative: the total stays unchanged and an error is
		// logged.
		if (CanSubtract(num)) {
			int coins = Total - num;
			Total = coins < 0 ? 0 : coins;
			Set();
			Refresh(false);
		}
		else {
			LogWrap.LogErrorFormat("Could not subtract {0} coins from current total of {1}.", num, Total);
		}
	}

	public static bool CanSubtract(int num) {
		return Total - num >= 0;
	}

	public void ClkPlus() {
	}
}
