/*
 * Static registry and persistence for avatar selection and unlocks. Rscs is the ordered list every
 * index refers to; Defs caches one definition per entry, while other assets load on each call.
 * Init must run before any accessor: it reads the selected Idx and a 512-bit unlock set from
 * PlayerPrefs through Crypto. Each unlock change rewrites prefs, recounts owned unlocks and
 * reports progress to two achievements, and the index helpers wrap around the list's ends.
 */
using UnityEngine;
using System.Collections;
using Crystal;

public static class Avatars {

	public const string RscFolder = "Assets/Obstacles/Resources/";
	public const string ModelsFolder = "Assets/Obstacles/Resources/Avatars/Models/";
	public const string AnimsFolder = "Assets/Obstacles/Resources/Avatars/Animations/";

	// Dynamic
	private static AvatarDef[] Defs;
	public static int Idx { get; private set; } // idx is the index in the list of defs, not to be confused with resource rsc ids
	/// <summary>
	/// Fixed at UnlocksSize bits whatever the avatar count, with one bit per avatar index.
	/// </summary>
	private static BitArray Unlocks;
	public const int UnlocksSize = 512;
	public static int UnlocksOwned { get; private set; }

	// Static
	public const int OopsGirlIdx = 1, PiggyBankIdx = 9, FairyIdx = 30;

	public static void Init() {
		Idx = GetIdx();
		Unlocks = GetUnlocks();
		RefreshUnlocksOwned();
		// Defs must be filled before any definition lookup, such as SetIdx or FireNewSelection.
		CacheDefinitions();
		if (!IsUnlockOwned(0)) { // default is always owned
			// On first run this also writes the unlock prefs and reports achievement progress.
			SetUnlocks(new int[]{ 0 });
		}
	}

	// Accessors
	private static void CacheDefinitions() {
		Defs = new AvatarDef[GetTotal()];
		for (int i = 0; i < Defs.Length; i++) {
			Defs[i] = (AvatarDef)Util.LoadResourceSO(ResourceNames.GetDef(Rscs[i]));
		}
	}
	public static AvatarAudio GetAudio(int idx) {
		return (AvatarAudio)Util.LoadResourceSO(ResourceNames.GetAudio(Rscs[idx]));
	}
	public static AvatarDef GetDefinition(int idx) {
		return Defs[idx];
	}
	public static GameObject GetRscModel(int idx) {
		return Util.LoadResourceGO(ResourceNames.GetModel(Rscs[idx]));
	}

	public static AvatarAudio GetActiveAudio() {
		return GetAudio(Idx);
	}
	public static AvatarDef GetActiveDefinition() {
		return GetDefinition(Idx);
	}
	public static GameObject GetActiveRscModel() {
		return GetRscModel(Idx);
	}

	// Unlocking
	public static bool IsPurchasable(int idx) {
		// Only the Gift lock type is excluded.
		return GetDefinition(idx).Lock != AvatarLock.Gift;
	}

	public static void FireNewSelection() {
		// The event carries the current definition, whether it is owned, the owned and total
		// counts, and its price string.
		EventManager.FireAvatar(new AvatarEventArgs(GetActiveDefinition(), IsUnlockOwned(Idx), UnlocksOwned, GetTotal(), Shop.GetPriceString(Idx)));
	}

	// Idx setting & retrieving
	public static void SetIdx(int idx) {
		if (IsValidIdx(idx)) {
			// A theme change between the old and new avatar unloads cached resources first; an
			// invalid index logs an error and leaves Idx unchanged.
			if (GetDefinition(idx).Theme != GetDefinition(Idx).Theme) {
				ResourceNames.Unload();
			}
			Idx = idx;
		}
		else {
			LogWrap.LogError("Could not set invalid avatar index " + idx);
		}
	}
	public static void SaveIdx() {
		PlayerPrefs.SetString("ffc10000", Crypto.EncryptInt32(Idx));
	}
	private static int GetIdx() { // Also validates manually edited files
		// A missing key or out-of-range decoded value falls back to index 0.
		return ValidateIdx(PlayerPrefs.HasKey("ffc10000") ? Crypto.DecryptInt32(PlayerPrefs.GetString("ffc10000")) : 0);
	}

	// Indices accessor
	public static int[] GetIndices(int numAdj) {
		if (numAdj < 0 || numAdj > Rscs.Length) {
			LogWrap.LogErrorFormat("Number of requested adjacent indices is invalid ({0} from list size {1}). Returning current index only.", numAdj, Rscs.Length);
			return new int[]{Idx};
		}
		int[] indices = new int[numAdj * 2 + 1];
		int startIdx = Idx - numAdj;
		if (startIdx < 0) {
			startIdx = Rscs.Length + startIdx;
		}
		for (int i = 0; i < indices.Length; i++) {
			if (IsValidIdx(startIdx)) {
				indices[i] = startIdx;
			}
			else {
				indices[i] = startIdx = 0;
			}
			startIdx++;
		}
		return indices;
	}

	// Validators
	public static int WrapIdx(int idx) {
		// Wraps by clamping to the opposite end: 36 or 40 give 0, and any negative gives 35 with
		// 36 entries.
		return idx >= Rscs.Length ? 0 : idx < 0 ? Rscs.Length - 1 : idx;
	}
	public static int ValidateIdx(int idx) {
		return IsValidIdx(idx) ? idx : 0;
	}
	private static bool IsValidIdx(int idx) {
		return idx >= 0 && idx < Rscs.Length ? true : false;
	}

	// Incrementers
	public static void IncIdx() {
		// Steps Idx directly with wraparound, without going through SetIdx.
		Idx++;
		if (Idx >= Rscs.Length) {
			Idx = 0;
		}
	}
	public static void DecIdx() {
		Idx--;
		if (Idx < 0) {
			Idx = Rscs.Length - 1;
		}
	}

	// Unlocks
	public static void SetUnlocks(params int[] idxs) {
		for (int i = 0; i < idxs.Length; i++) {
			// An index outside 0..511 makes BitArray throw before anything is saved.
			Unlocks.Set(idxs[i], true);
		}
		RefreshUnlocksOwned();
		PlayerPrefs.SetString("ffc80000", Crypto.EncryptBitArray(Unlocks));

		// Achievements
		SocialManager.ReportAchievement("ACHIEVEMENT_ID_AVATARS_1", UnlocksOwned / 10.0, true);
		SocialManager.ReportAchievement("ACHIEVEMENT_ID_AVATARS_2", UnlocksOwned / 30.0, true);
	}
	private static BitArray GetUnlocks() {
		// A missing key yields an all-false set of 512 bits.
		return PlayerPrefs.HasKey("ffc80000") ? Crypto.DecryptBitArray(PlayerPrefs.GetString("ffc80000"), UnlocksSize) : new BitArray(UnlocksSize);
	}
	public static bool IsUnlockOwned(int idx) {
		// A null set or out-of-range index returns false instead of throwing.
		return Unlocks != null && idx >= 0 && idx < Unlocks.Length ? Unlocks.Get(idx) : false;
	}
	public static bool IsUnlocksOwned(int[] idxs) {
		// An empty array counts as all owned.
		for (int i = 0; i < idxs.Length; i++) {
			if (!IsUnlockOwned(idxs[i])) {
				return false;
			}
		}
		return true;
	}
	private static void RefreshUnlocksOwned() {
		int uOwn = 0;
		for (int i = 0; i < Unlocks.Count; i++) {
			if (Unlocks[i]) {
				uOwn++;
			}
		}
		UnlocksOwned = uOwn;
	}
	private static void DebugUnlocks() {
		char[] bits = new char[Unlocks.Count];
		for (int i = 0; i < Unlocks.Count; i++) {
			bits[i] = Unlocks.Get(i) ? '1' : '0';
		}
		// Logs the bit count and a 0/1 string, with bit 0 first.
		LogWrap.LogFormat(LogCat.Game, "Unlock size = {0}\n{1}", Unlocks.Count, new string(bits));
	}

	public static int GetTotal() {
		return Rscs.Length;
	}

	/// <summary>
	/// Position in this array is the avatar index everywhere, including saved Idx and unlock bits,
	/// so reordering changes what saved data refers to.
	/// </summary>
	private static AvatarRsc[] Rscs = new AvatarRsc[] { AvatarRsc.A000_OopsBoy, AvatarRsc.A001_OopsGirl, AvatarRsc.A002_BulbHead, AvatarRsc.A003_AlarmBot, AvatarRsc.A004_Panda, AvatarRsc.A005_Raccoon, AvatarRsc.A006_Carrot, AvatarRsc.A007_Raddish, AvatarRsc.A008_BigBear, AvatarRsc.A009_PiggyBank, AvatarRsc.A010_Afro, AvatarRsc.A011_Banana, AvatarRsc.A012_Cyclops, AvatarRsc.A013_Ninja, AvatarRsc.A014_PaperBot, AvatarRsc.A015_Rabbit, AvatarRsc.A016_Samurai, AvatarRsc.A017_Nerd, AvatarRsc.A018_Tipi, AvatarRsc.A019_FatherClock, AvatarRsc.A020_BlackBomber, AvatarRsc.A021_OrangeBomber, AvatarRsc.A022_RedBomber, AvatarRsc.A023_YellowBomber, AvatarRsc.A024_Zombie, AvatarRsc.A025_Koala, AvatarRsc.A026_Copter, AvatarRsc.A027_Gator, AvatarRsc.A028_MonkeyMagic, AvatarRsc.A029_Chameleon, AvatarRsc.A030_Fairy, AvatarRsc.A031_Witch, AvatarRsc.A032_TopHat, AvatarRsc.A033_Tinker, AvatarRsc.A034_Woody, AvatarRsc.A035_Rocket };
}
