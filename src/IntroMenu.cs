/*
 * An intro screen that destroys itself when the game event fires; the skip button raises that same
 * event, so skipping also removes it.
 */
using UnityEngine;

public class IntroMenu : MonoBehaviour {
    private void OnEnable() {
        EventManager.OnGame += Deactivate;
    }

    private void OnDisable() {
        EventManager.OnGame -= Deactivate;
    }

    private void Deactivate() {
        Destroy(gameObject);
    }

    // Called from the intro-skip-button
    public void ClkSkip() {
        EventManager.FireGame();
    }
}
