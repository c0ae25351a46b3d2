using UnityEngine;

/// <summary>
/// Buttons that fire coin and shield shower events, with the amount, icon and multiplier set in the
/// Editor.
/// </summary>
public class DebugShower : MonoBehaviour
{
    // Fields
    [SerializeField] private int IconRep;   // Icon reputation
    [SerializeField] private bool UseMult;  // Use Gold multiplier
    [SerializeField] private int Amt = 200; // Shower amount

    /// <summary>
    /// Start a coin shower
    /// </summary>
    public void ClkCoinShower()
    {
        // Fire event
        EventManager.FireCoinShower(new CoinShowerEventArgs(Amt, IconRep, UseMult));
    }

    /// <summary>
    /// Start a shield shower
    /// </summary>
    public void ClkShieldShower()
    {
        // Fire event
        EventManager.FireShieldShower(new ShieldShowerEventArgs(Amt, IconRep, UseMult));
    }
}
