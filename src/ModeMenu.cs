using Crystal;

using UnityEngine;
using UnityEngine.UI;

public class ModeMenu : BackMenu {
    private TweenCollection TwnCol;

    protected override void Awake() {
        base.Awake();
        TwnCol = GetComponent<TweenCollection>();
    }

    private void OnEnable() {
        EventManager.OnPermit += OnPermit;
    }

    private void OnDisable() {
        EventManager.OnPermit -= OnPermit;
    }

    private void Deactivate() {
        TwnCol.RunTweenOuts();
    }

    // Called from the modes-endless-button
    public void ClkEndless() {
        EventManager.FireMode(new ModeEventArgs(GameMode.Endless));
        Deactivate();
    }

    // Called from the modes-challenge-button
    public void ClkChallenge() {
        EventManager.FireMode(new ModeEventArgs(GameMode.Challenge));
        Deactivate();
    }

    // Called from the modes-scream-button
    public void ClkScream() {
        // Scream mode needs the microphone; when a permission is required and not yet given,
        // selection waits for OnPermit.
        if (Permit.IsRequired() && !Permit.RecordAudio) {
            // Need to request the permission and wait for confirmation
            Permit.Request(Permission.RECORD_AUDIO);
        } else {
            ScreamMode();
        }
    }

    private void OnPermit(PermitEventArgs e) {
        // A denied request leaves the menu open with no mode change.
        if (e.Perm == Permission.RECORD_AUDIO && e.Granted) {
            ScreamMode();
        }
    }

    // Fire off the event to initialize scream mode
    private void ScreamMode() {
        EventManager.FireMode(new ModeEventArgs(GameMode.Scream));
        Deactivate();
    }

    // Called from the modes-versus-button
    public void ClkVersus() {
        EventManager.FireMode(new ModeEventArgs(GameMode.Versus));
        Deactivate();
    }
}
