using UnityEngine;
using UnityEngine.UI;

using Crystal;

public class OptionsMenu : BackMenu {
    [SerializeField] private Toggle TglHighDetail;
    [SerializeField] private Toggle TglMusic;
    [SerializeField] private Toggle TglNotify;
    [SerializeField] private Toggle TglSfx;
    [SerializeField] private Text TxtVersion;

    private Shop MgrShop;

    protected override void Awake() {
        base.Awake();
        
        // Initialize GUI states
        TglHighDetail.isOn = !Settings.GetHighDetail();
        // Mute toggles map directly: on means muted.
        TglMusic.isOn = Settings.GetMuteMusic();
        TglNotify.isOn = !Settings.GetNotify();
        TglSfx.isOn = Settings.GetMuteSfx();

        // Set dynamic text
        TxtVersion.text = Settings.VersionStr;

        MgrShop = GameObject.FindWithTag("Shop").GetComponent<Shop>();
    }

    // Called from options-3dtouch-button
    public void Clk3dTouch() {
        EventManager.Fire3dTouch();
    }

    // Called from options-credits-button
    public void ClkCredits() {
        EventManager.FireCredits();
    }
    
    // Called from the high-detail-toggle
    public void ClkHighDetail() {
        // Inverted to match Awake: on disables high detail.
        Settings.SetHighDetail(!TglHighDetail.isOn);
    }

    // Called from options-howtoplay-button
    public void ClkHowToPlay() {
        // Directions aren't specific to input mechanism right now
        EventManager.FireModalMsg(new ModalMsgEventArgs(true, "TuteMoveTitle", TutorialMove.TuteMoveBody, ModalMsgId.None));
    }
    
    // Called from options-languages-button
    public void ClkLanguages() {
        EventManager.FireLanguage();
    }

    // Called from options-moregames-button
    public void ClkMoreGames() {
    }

    // Called from options-mutesfx-toggle
    public void ClkMuteSfx() {
        Settings.SetMuteSfx(TglSfx.isOn);
    }
    
    // Called from options-mutemusic-toggle
    public void ClkMuteMusic() {
        Settings.SetMuteMusic(TglMusic.isOn);
    }

    // Called from options-notifications-toggle
    public void ClkNotifications() {
        // Inverted to match Awake: on turns notifications off.
        Settings.SetNotify(!TglNotify.isOn);
    }

    // Called from options-restore-button
    public void ClkRestorePurchases() {
        MgrShop.RestorePurchases();
    }

    // Called from options-stats-button
    public void ClkStats() {
        EventManager.FireStats();
    }
}
