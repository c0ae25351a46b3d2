/*
 * Parents a competitor panel under the object tagged GameOver when it starts, then asks
 * SocialManager to load competitors and shows the returned list in place of the localized
 * placeholder. IsAvailable lets callers decide whether to spawn the panel at all, based on social
 * support, sign-in and a random roll.
 */
using System;
using UnityEngine;
using Crystal;

/// <summary>
/// Appended to the GameOverMenu to call endlessly competing friends.
/// </summary>
public class CompeteMenu : MonoBehaviour
{
    [SerializeField]
    private LocText LocCompetitors = null;

    [SerializeField]
    private UnityEngine.UI.Text TxtCompetitors = null;

    //*********************************
    // Setup and Takedown
    //*********************************

    private void Start()
    {
        SetParent();
        SocialManager.LoadCompetitors(gameObject, SetCompetitors);
    }

    private void SetParent()
    {
        GameObject go = GameObject.FindWithTag("GameOver");

        if (go != null)
        {
            transform.SetParent(go.transform, false);
        }
        else
        {
            LogWrap.LogError("Could not find parent menu for Compete Menu");
            Destroy(gameObject);
        }
    }

    public static bool IsAvailable()
    {
        // With float bounds Random.Range returns a value from 0 to 1, so a signed-in player on a
        // supported platform gets the panel about one time in four.
        return SocialManager.IsSupported && SocialManager.IsAuth && UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f;
    }

    //*********************************
    // The Rest of the Code
    //*********************************

    private void SetCompetitors(string list)
    {
        Destroy(LocCompetitors);
        TxtCompetitors.text = list;
    }
}
