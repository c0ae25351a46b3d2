/*
 * Drives the in-play pause and scream panels. It hides both on knockout and restores them on
 * revive. It registers itself as the back-menu target again on a gameplay unpause and on revive.
 * It raises a pause when the app is backgrounded mid-game and destroys itself on restart. The
 * scream slider value lives in a static field, so a new menu starts at the last setting.
 */
using UnityEngine;
using UnityEngine.UI;

// An in-game menu appearing during play.
public class GameMenu : BackMenu {
    [SerializeField] private GameObject PnlPause;
    [SerializeField] private AudioSource AudPause;
    [SerializeField] private GameObject PnlScream;
    [SerializeField] private Slider SldScream;

    /// <summary>
    /// Static, so the value outlives each destroyed menu; it starts at full (1).
    /// </summary>
    private static float SldValue = 1f;

    protected override void Awake() {
        base.Awake();

        SldScream.value = SldValue;
    }

    private void OnEnable() {
        EventManager.OnUnpause += OnUnpause;
        EventManager.OnKnockout += TransitionToGameOver;
        EventManager.OnRevive += OnRevive;
        EventManager.OnRestart += Deactivate;
    }

    private void OnDisable() {
        EventManager.OnUnpause -= OnUnpause;
        EventManager.OnKnockout -= TransitionToGameOver;
        EventManager.OnRevive -= OnRevive;
        EventManager.OnRestart -= Deactivate;
    }

    private void Deactivate() {
        Destroy(gameObject);
    }

    private void Start() {
        // Remove the scream panel if we're not in scream mode
        if (Settings.Mode != GameMode.Scream) {
            PnlScream.SetActive(false);
        }
    }

    // Called from menu-pause button
    public void ClkPause() {
        Crystal.AudioWrap.Play(Crystal.AudCat.Sfx, AudPause, AudPause.clip);
        EventManager.FirePause();
    }

    private void OnUnpause(UnpauseEventArgs e) {
        if (e.IsGameplay) {
            PushBackMenu();
        }
    }

    // Pause when the app loses focus
    private void OnApplicationPause(bool pauseStatus) {
        // This only pauses when going to background, not already paused, and in gameplay, so
        // repeated background events don't raise a second pause.
        if (pauseStatus && !MainCanvas.IsPaused && MainCanvas.IsGameplay) {
            EventManager.FirePause();
        }
    }

    private void TransitionToGameOver() {
        PnlPause.SetActive(false);
        PnlScream.SetActive(false);
        // Paired with PushBackMenu in OnRevive, which registers this menu again when play resumes.
        MainCanvas.ClearBackMenu();
    }

    private void OnRevive() {
        PnlPause.SetActive(true);

        // Bring back the scream panel if we're in scream mode
        if (Settings.Mode == GameMode.Scream) {
            PnlScream.SetActive(true);
        }

        PushBackMenu();
    }

    // Called from scream-setting-slider
    public void ClkScream() {
        SldValue = SldScream.value;
        Scream.SetSensitivity(SldValue);
    }
}
