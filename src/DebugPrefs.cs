/*
 * Debug-screen buttons that edit saved game data by deleting or overwriting PlayerPrefs keys. Each
 * button reports its result in TxtOutput and the console. The Set buttons parse IptAmount as an
 * int, encrypt it with Crystal.Crypto and store the resulting string. Awake initialises
 * SocialManager before any click, because the achievement reset checks its IsAuth state.
 * ClkLoadGame then loads the "Loading" scene so the game runs with the edited values.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DebugPrefs : MonoBehaviour
{
    // Fields
    [SerializeField] private InputField IptAmount;  // Text input
    [SerializeField] private Text TxtOutput;        // Text output
    /// <summary>
    /// Awake replaces this white default with the Text's Inspector colour; only ColError keeps its
    /// default.
    /// </summary>
    private Color ColNormal = Color.white; // Normal text colour
    private Color ColError = Color.red;    // Error text colour

    private void Awake()
    {
        // Set up text output
        ColNormal = TxtOutput.color;
        // Clears any placeholder text so the panel starts empty.
        TxtOutput.text = string.Empty;

        // Initialize social manager
        SocialManager.Init();
    }

    /// <summary>
    /// Output and OutputError differ only in text colour and log level, and each replaces the
    /// previous message.
    /// </summary>
    private void Output(string text)
    {
        // Output a message
        TxtOutput.color = ColNormal;
        TxtOutput.text = text;
        Debug.Log(text); // Log to console
    }

    private void OutputError(string text)
    {
        // Output an error message
        TxtOutput.color = ColError;
        TxtOutput.text = text;
        Debug.LogError(text); // Log to console
    }

    // Reset Achievements button
    public void ClkResetAchievements()
    {
        // If the user is not authenticated, the first click only starts authentication, and a
        // second click is needed to reset.
        if(SocialManager.IsAuth)
        {
            // Reset
            if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Reset Game Center achievements
                UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements(delegate(bool success)
                {
                    // Output
                    if(success) { Output("Reset Game Center achievements"); }
                    else        { Output("Failed to reset Game Center achievements"); }
                    // Runs on both success and failure, so the achievement list is reloaded either
                    // way.
                    SocialManager.LoadAchievements();
                });
            }
            else
            {
                // Output
                Output("Resetting achievements is not supported on this platform");
            }
        }
        else
        {
            // Authenticate
            SocialManager.Authenticate();
            // The message is shown right away, before authentication has finished.
            Output("Authenticating user");            
        }
    }

    // Reset Avatars button
    public void ClkResetAvatars()
    {
        // Reset
        PlayerPrefs.DeleteKey("ffc10000");
        // The avatar index and unlock keys are removed together, so a reset leaves neither behind.
        PlayerPrefs.DeleteKey("ffc80000");
        Output("Reset avatar index and unlocks");
    }

    // Reset Coins button
    public void ClkResetCoins()
    {
        // Reset
        PlayerPrefs.DeleteKey("ffc20000");
        Output("Reset coins");
    }

    // Reset Challenge button
    public void ClkResetChallenge()
    {
        // Reset
        PlayerPrefs.DeleteKey("ffc15000");
        Output("Reset challenge mode");
    }

    // Reset Options button
    public void ClkResetOptions()
    {
        // Reset
        PlayerPrefs.DeleteKey(Crystal.Loc.PlayerPrefKey);
        // Deletes the key named by Crystal.Loc together with ten literal keys, one for each option
        // in the message.
        PlayerPrefs.DeleteKey("ffc08000");
        PlayerPrefs.DeleteKey("ffc25000");
        PlayerPrefs.DeleteKey("ffc30000");
        PlayerPrefs.DeleteKey("ffc42000");
        PlayerPrefs.DeleteKey("ffc42100");
        PlayerPrefs.DeleteKey("ffc46100");
        PlayerPrefs.DeleteKey("ffc75000");
        PlayerPrefs.DeleteKey("ffc75010");
        PlayerPrefs.DeleteKey("ffc85000");
        PlayerPrefs.DeleteKey("ffc90000");
        Output("Reset options: language, auto sign-in, gpgs, high quality, mute music, mute sfx, notif, tutes, user ID, what's new");
    }

    // Reset Quest button
    public void ClkResetQuest()
    {
        // Reset
        PlayerPrefs.DeleteKey("ffc50000");
        PlayerPrefs.DeleteKey("ffc50100");
        PlayerPrefs.DeleteKey("ffc50200");
        PlayerPrefs.DeleteKey("ffc50300");
        // As the message states, the last quest time is kept.
        Output("Reset active quest data not including last quest time");
    }

    // Reset Shields button
    public void ClkResetShields()
    {
        // Reset
        PlayerPrefs.DeleteKey("ffc60000");
        Output("Reset shields");
    }

    // Reset Stats button
    public void ClkResetStats()
    {
        // Reset
        PlayerPrefs.DeleteKey("ffc31000");
        PlayerPrefs.DeleteKey("ffc31010");
        PlayerPrefs.DeleteKey("ffc31020");
        PlayerPrefs.DeleteKey("ffc70000");
        PlayerPrefs.DeleteKey("ffc70100");
        PlayerPrefs.DeleteKey("ffc70200");
        PlayerPrefs.DeleteKey("ffc70300");
        PlayerPrefs.DeleteKey("ffc70400");
        PlayerPrefs.DeleteKey("ffc70500");
        PlayerPrefs.DeleteKey("ffc70600");
        PlayerPrefs.DeleteKey("ffc70700");
        PlayerPrefs.DeleteKey("ffc70800");
        PlayerPrefs.DeleteKey("ffc70900");
        // Deletes thirteen keys, covering the items listed in the message.
        Output("Reset stats: high scores, daily gift, free gift, jump, KO, like us, quest, run, time, victory, video ad");
    }

    // Reset Timers button
    public void ClkResetTimers()
    {
        // Reset
        PlayerPrefs.DeleteKey("ffc40000");
        PlayerPrefs.DeleteKey("ffc40100");
        PlayerPrefs.DeleteKey("ffc40200");
        // Clears three keys, one per timer in the message.
        Output("Reset timers: daily gift, free gift, quest");
    }

    // Set Avatars button
    public void ClkSetAvatars()
    {
        // Set to unlocked
        BitArray unlocks = new BitArray(Avatars.UnlocksSize, true);
        // A BitArray of Avatars.UnlocksSize bits, all set to true, is encrypted and overwrites any
        // partial unlock state.
        PlayerPrefs.SetString("ffc80000", Crystal.Crypto.EncryptBitArray(unlocks));
        Output("Unlocked all avatars");
    }

    // Set Coins button
    public void ClkSetCoins()
    {
        // Catch errors
        try
        {
            // Validate, set
            int i = Convert.ToInt32(IptAmount.text);
            // Convert.ToInt32 throws a FormatException on empty or non-numeric text and an
            // OverflowException beyond int range. Negative input such as "-5" is accepted. The
            // bare catch reports any exception as missing input, including ones from encryption or
            // PlayerPrefs.
            string e = Crystal.Crypto.EncryptInt32(i);
            PlayerPrefs.SetString("ffc20000", e);
            Output("Set coins to " + i);
        }
        catch
        {
            OutputError("Enter an amount into the text field");
        }
    }

    // Set Challenge button
    public void ClkSetChallenge()
    {
        // Catch errors
        try
        {
            // Validate, set
            int i = Convert.ToInt32(IptAmount.text);
            // The same parse, encrypt and store steps as ClkSetCoins, but the value is saved under
            // the challenge key.
            string e = Crystal.Crypto.EncryptInt32(i);
            PlayerPrefs.SetString("ffc15000", e);
            Output("Set challenge ID to " + i);
        }
        catch
        {
            OutputError("Enter a level into the text field");
        }
    }

    // Set Shields button
    public void ClkSetShields()
    {
        // Catch errors
        try
        {
            // Validate, set
            int i = Convert.ToInt32(IptAmount.text);
            // The same parse, encrypt and store steps, but for the shields key.
            string e = Crystal.Crypto.EncryptInt32(i);
            PlayerPrefs.SetString("ffc60000", e);
            Output("Set shields to " + i);
        }
        catch
        {
            OutputError("Enter an amount into the text field");
        }
    }

    // Load Game button
    public void ClkLoadGame()
    {
        // Load main scene
        Output("Loading game...");
        // Loading by name requires a scene called "Loading" in the build settings.
        SceneManager.LoadScene("Loading");
    }
}
