using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// A helper class that pushes an anonymous Unity event onto the back button stack.
/// Used on all menu classes that are rebuilt often to ensure that the correct menu is spawned on a BtnBack press.
/// </summary>
public class BackMenu : MonoBehaviour
{
    [SerializeField]
    private UnityEvent EvtBack = null;

    //*********************************
    // Setup and Takedown
    //*********************************

    /// <summary>
    /// Include base.Awake(); when overriding to ensure that the BackMenu's BtnBack has been set up correctly.
    /// </summary>
    protected virtual void Awake()
    {
        // Subclasses that override Awake without calling base never push their back event.
        PushBackMenu();
    }

    //*********************************
    // The Rest of the Code
    //*********************************

    protected void PushBackMenu()
    {
        // Do not add entries without valid targets, otherwise the game quits when pushed.
        if (EvtBack.GetPersistentEventCount() > 0)
        {
            MainCanvas.PushBackMenu(EvtBack);
        }
    }
}
