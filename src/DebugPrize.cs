using UnityEngine;

/// <summary>
/// Test trigger for the prize wheel that silences the camera's listener while the wheel is open.
/// </summary>
public class DebugPrize : MonoBehaviour
{
    // Fields
    private AudioListener AudMain; // Main audio listener

    private void Awake()
    {
        // Load audio listener
        AudMain = GameObject.FindWithTag("MainCamera").GetComponent<AudioListener>();
    }

    private void OnEnable()
    {
        // Add listeners
        EventManager.OnPrize += OnPrize;
    }

    private void OnDisable()
    {
        // Remove listeners
        EventManager.OnPrize -= OnPrize;
    }

    /// <summary>
    /// Open the prize wheel
    /// </summary>
    public void ClkPrize()
    {
        // Open prize wheel
        AudMain.enabled = false;
        EventManager.FirePrize(new PrizeEventArgs(true));
    }

    /// <summary>
    /// Handles what to do once the prize wheel has closed
    /// </summary>
    /// <param name="e">Event arguments</param>
    private void OnPrize(PrizeEventArgs e)
    {
        // Check closed
        if(!e.Open)
        {
            // Reset audio
            AudMain.enabled = true;
        }
    }
}
