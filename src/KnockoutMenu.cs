/*
 * An overlay shown during knockout that destroys itself on game over or a revive offer. Skip tells
 * the tagged knockout camera to skip before removing itself.
 */
using UnityEngine;

// In-game menu visible during knockout
public class KnockoutMenu : MonoBehaviour {
    private void OnEnable() {
        EventManager.OnGameOver += Deactivate;
        EventManager.OnReviveOffer += Deactivate;
    }

    private void OnDisable() {
        EventManager.OnGameOver -= Deactivate;
        EventManager.OnReviveOffer -= Deactivate;
    }

    private void Deactivate() {
        Destroy(gameObject);
    }

    // Called from the menu-skip-button
    public void ClkSkip() {
        GameObject.FindWithTag("KnockoutCamera").GetComponent<KnockoutCamera>().Skip();
        Deactivate();
    }
}
