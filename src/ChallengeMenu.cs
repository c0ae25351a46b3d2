using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This menu displays on the completion and start of a generated 20-level challenge.
/// </summary>
public class ChallengeMenu : MonoBehaviour
{
    [SerializeField]
    private Image ImgHard = null;

    [SerializeField]
    private Crystal.LocText TxtLevel = null;

    [SerializeField]
    private Crystal.LocText TxtStatus = null;

    //*********************************
    // Setup and Takedown
    //*********************************

    /// <summary>
    /// Initializes the displayed information for the given challenge progress type.
    /// </summary>
    public void Set(Chal type, int logicalLevelId)
    {
        // Acknowledges whether the notification is celebrating completion of a harder part of a 20 level challenge.
        if(logicalLevelId % Challenge.Milestone != 0)
        {
            ImgHard.enabled = false;
        }

        TxtLevel.SetVars(logicalLevelId);

        // Types other than Start and Complete leave the status text unchanged.
        switch(type)
        {
            case Chal.Start:
                TxtStatus.SetKey("ChStart");
                break;
            case Chal.Complete:
                TxtStatus.SetKey("ChWin");
                break;
        }
    }

    /// <summary>
    /// Called from the button attached to the Xit Text on this menu.
    /// Destroys this menu.
    /// </summary>
    public void Deactivate()
    {
        Destroy(gameObject);
    }
}
