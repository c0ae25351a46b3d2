/*
 * Tracks the player's shield count, stored encrypted in PlayerPrefs and mirrored in static Total.
 * It also holds UseShield, the flag for whether a run spends a shield. Awake loads the count and
 * copies the serialized tween, text and audio source into static fields. Static Add, Subtract and
 * Refresh read those fields, so they depend on an instance having woken. On each play event one
 * shield is spent if UseShield is set, and UseShield clears once none remain.
 */
using UnityEngine;
using UnityEngine.UI;
using Crypto = Crystal.Crypto;
using LogWrap = Crystal.LogWrap;
using LogCat = Crystal.LogCat;
using AudCat = Crystal.AudCat;
using TweenCollection = Crystal.TweenCollection;
using AudioWrap = Crystal.AudioWrap;

public class Shields : MonoBehaviour
{
	[SerializeField] private TweenCollection TwnShieldsLink;
	/// <summary>
	/// Static copies set in Awake; if there are several instances, the last one to wake wins.
	/// </summary>
	private static TweenCollection TwnShields;
	private static Text TxtShields;
	private static AudioSource AudEquip;

	public static int Total { get; private set; }
	private const int MaxShields = 999999;

	private static int Get()
	{
		return PlayerPrefs.HasKey("ffc60000") ? Crypto.DecryptInt32(PlayerPrefs.GetString("ffc60000")) : 0;
	}

	private static void Set()
	{
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(Total));
	}

	public static bool UseShield { get; private set; }

	private void Awake()
	{
		Total = Get();

		TwnShields = TwnShieldsLink;
		TxtShields = GetComponent<Text>();
		AudEquip = GetComponent<AudioSource>();

		// Shields start switched on whenever any are owned.
		UseShield = Total > 0;
	}

	private void OnEnable()
	{
		EventManager.OnShield += OnShield;
		EventManager.OnPlay += OnPlay;
	}

	private void OnDisable()
	{
		EventManager.OnShield -= OnShield;
		EventManager.OnPlay -= OnPlay;
	}

	private void Start()
	{
		Refresh(false);
	}

	private void OnShield(ShieldEventArgs e)
	{
		UseShield = e.Active;
	}

	private void OnPlay()
	{
		// Stops any equip sound when a run starts.
		PlayEquip(false);

		if (UseShield && Total > 0)
		{
			Subtract(1);
		}

		if (Total == 0)
		{
			UseShield = false;
		}
	}

	public static void Refresh(bool animate)
	{
		TxtShields.text = Total.ToString();

		if (animate)
		{
			TwnShields.RunTweenLoops();
		}
	}

	public static void Add(int num)
	{
		// Going from zero to a positive count switches shields on. With no Player-tagged object
		// this goes through the Shield event; otherwise the flag is set directly.
		if (Total == 0 && num > 0)
		{
			if (GameObject.FindWithTag("Player") == null)
			{
				EventManager.FireShield(new ShieldEventArgs(true));
			}
			else
			{
				UseShield = true;
			}
		}

		int sum = Total + num;
		// Clamps to the cap: 999990 plus 100 gives 999999.
		Total = sum > MaxShields ? MaxShields : sum;
		Set();
		Refresh(true);
	}

	public static void Subtract(int num)
	{
		if (CanSubtract(num))
		{
			int sum = Total - num;
			Total = sum < 0 ? 0 : sum;
			Set();
			Refresh(false);
		}
		else
		{
			LogWrap.LogErrorFormat("Could not subtract {0} shields from current total of {1}.", num, Total);
		}
	}

	public static bool CanSubtract(int num)
	{
		return Total - num >= 0;
	}

	public static int Mult
	{
		get
		{
			// 2 when the avatar unlock at Avatars.FairyIdx is owned, otherwise 1.
			return Avatars.IsUnlockOwned(Avatars.FairyIdx) ? 2 : 1;
		}
	}

	public static void PlayEquip(bool play)
	{
		if (play)
		{
			AudioWrap.Play(AudCat.Sfx, AudEquip, AudEquip.clip);
		}
		else
		{
			AudioWrap.Stop(AudEquip);
		}
	}

	public void ClkBuy()
	{
		// The shop opens only when not in action.
		if (!Settings.IsAction)
		{
			EventManager.FireShop(new ShopEventArgs(new ShopItem[] { ShopItem.Shield10, ShopItem.Shield100, ShopItem.Shield1000 }, null));
		}
	}
}
