using UnityEngine;

/// <summary>
/// Visual effect and coordination with club shield.
/// </summary>
public class PlayerShield : MonoBehaviour
{
    private GameObject Shield;

    public bool ShieldActive
    {
        get
        {
            return Shield != null;
        }
    }

    /// <summary>
    /// Initial activation, before ShieldHandler starts up and begins firing the shield up and shield used events.
    /// </summary>
    private void Awake()
    {
        // Shown immediately when shields are in use and available, so it appears before any shield
        // event.
        if (Shields.UseShield && Shields.Total > 0)
        {
            Activate();
        }
    }

    /// <summary>
    /// Adds event subscriptions.
    /// </summary>
    private void OnEnable()
    {
        EventManager.OnShield += OnShield;
    }

    /// <summary>
    /// Removes event subscriptions.
    /// </summary>
    private void OnDisable()
    {
        EventManager.OnShield -= OnShield;
    }

    private void Activate()
    {
        // Guarded so repeated activate events never stack effects.
        if (Shield == null)
        {
            Shield = Instantiate(Vfx.PfbShield, transform.position, transform.rotation);
            Shield.transform.SetParent(transform);
        }
    }

    private void Deactivate()
    {
        if (Shield != null)
        {
            Destroy(Shield);
        }
    }

    public void Consume(bool playerSurvived)
    {
        Deactivate();
        // Movement and audio react after the effect is removed; a surviving player is snapped back
        // to the lane.
        GetComponent<PlayerMovement>().ShieldConsumed(playerSurvived);
    }

    private void OnShield(ShieldEventArgs e)
    {
        if (e.Active)
        {
            Activate();
        }
        else
        {
            Deactivate();
        }
    }
}
