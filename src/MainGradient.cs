using UnityEngine;

/// <summary>
/// Starts tweens of managed TweenCollections.
/// </summary>
public class MainGradient : MonoBehaviour
{
    // Each gradient tinting is handled by a separate TweenCollection
    // that aggregates all the separate tweens of the gradient.
    // This is so the gradient tween starts can be managed independently of the other menu tweens.
    private Crystal.TweenCollection TwnCol;

    //*********************************
    // Setup and Takedown
    //*********************************

    void Awake()
    {
        TwnCol = GetComponent<Crystal.TweenCollection>();
    }

    void OnEnable()
    {
        EventManager.OnPlay += OnPlay;
        EventManager.OnRestart += OnRestart;
    }

    void OnDisable()
    {
        EventManager.OnPlay -= OnPlay;
        EventManager.OnRestart -= OnRestart;
    }

    //*********************************
    // The Rest of the Code
    //*********************************

    private void OnPlay()
    {
        // Gradients tween out when play starts and back in on restart.
        TwnCol.RunTweenOuts();
    }

    private void OnRestart()
    {
        TwnCol.RunTweenIns();
    }
}
