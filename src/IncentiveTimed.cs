/*
 * Static cooldown helpers for timed incentives, each of which keeps its last activation time in
 * PlayerPrefs under a caller-supplied key. Now is always built as Settings.StartupTime plus
 * Time.realtimeSinceStartup. That matches the clock subclasses use when they store a new
 * activation time, so elapsed seconds compare like with like.
 */
using System;
using UnityEngine;
using Crystal;

/// <summary>
/// Timed incentive button
/// </summary>
public class IncentiveTimed : Incentive
{
    /// <summary>
    /// Returns remaining time on cooldown in seconds.
    /// </summary>
    protected static int CooldownRemaining(DateTime lastActivation, int cooldown)
    {
        // Whole elapsed seconds are taken from the cooldown and clamped at zero, e.g. a 10800
        // second cooldown with 3600 seconds elapsed leaves 7200.
        return Mathf.Max(0, cooldown - (int)(Settings.StartupTime.AddSeconds(Time.realtimeSinceStartup) - lastActivation).TotalSeconds);
    }

    /// <summary>
    /// Returns true when cooldown complete.
    /// </summary>
    protected static bool IsCooldownComplete(string key, int cooldown)
    {
        bool isServerTime = Settings.IsServerTime();
        bool hasKey = PlayerPrefs.HasKey(key);
        double secondsElapsed = (Settings.StartupTime.AddSeconds(Time.realtimeSinceStartup) - GetLastActivation(key)).TotalSeconds;
        // All three must hold, so without server time or a stored key the cooldown never counts as
        // complete.
        return isServerTime && hasKey && secondsElapsed >= cooldown;
    }

    /// <summary>
    /// Sets player pref for time offer appeared.
    /// </summary>
    protected static void SetLastActivation(string key, DateTime dt)
    {
        // Stored with its UTC offset and whole seconds only, passed through Crypto.EncryptString
        // before saving.
        PlayerPrefs.SetString(key, Crypto.EncryptString(dt.ToString("yyyy-MM-ddTHH:mm:sszzz")));
    }

    /// <summary>
    /// Returns time offer appeared previously.
    /// </summary>
    protected static DateTime GetLastActivation(string key)
    {
        // A missing key yields DateTime(0); a stored value is decrypted, parsed and adjusted to
        // UTC.
        return PlayerPrefs.HasKey(key)
            ? DateTime.Parse(Crypto.DecryptString(PlayerPrefs.GetString(key)), null, System.Globalization.DateTimeStyles.AdjustToUniversal)
            : new DateTime(0);
    }
}
