using UnityEngine;

/// <summary>
/// Shows a What's New modal using fixed localization keys. The static IsNew decides whether to show
/// it. It needs the current Settings.Version to equal WnVersion, the stored played version to
/// differ, and the body text not to be "N/A". The played version is kept encrypted in PlayerPrefs.
/// </summary>
public class WhatsNewMenu : MonoBehaviour
{

    private const int WnVersion = 3;

    // Localization keys.
    private const string KeyTitle = "WhatsNew";
    private const string KeyBody = "WhatsNewInfo";

    private const string KeyPlayedVersion = "ffc90000";

    private void Start()
    {
        ModalMsgMenu Modal = GetComponent<ModalMsgMenu>();
        Modal.SetKeys(KeyTitle, KeyBody);
    }

    public void Deactivate()
    {
        Destroy(gameObject);
    }

    public static bool IsNew()
    {
        // Note that order of calls matters in this method.

        bool isNew = Settings.Version == WnVersion &&
            GetPlayedVersion() != WnVersion &&
            !"N/A".Equals(Crystal.Loc.Get(KeyBody));

        // Stores the current version after the check has read the old one. Example: version 3,
        // nothing stored (read as 0), gives true and stores 3, so the next call returns false.
        SetPlayedVersion(Settings.Version);

        return isNew;
    }

    private static int GetPlayedVersion()
    {
        // A missing key reads as 0, so a fresh install counts as never having seen any version.
        return PlayerPrefs.HasKey(KeyPlayedVersion) ?
            Crystal.Crypto.DecryptInt32(PlayerPrefs.GetString(KeyPlayedVersion)) : 0;
    }

    private static void SetPlayedVersion(int version)
    {
        PlayerPrefs.SetString(KeyPlayedVersion, Crystal.Crypto.EncryptInt32(version));
    }
}
