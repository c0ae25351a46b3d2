using System.Collections;

using UnityEngine;
using UnityEngine.UI;


// A menu containing game recap stats and navigation after leaving a game.
public class GameOverMenu : MonoBehaviour {
    [SerializeField] private GameObject PnlMiddle;
    [SerializeField] private GameObject PfbIncentive;

    [SerializeField] private Button BtnAchievements;
    [SerializeField] private Button BtnLeaderboards;
    [SerializeField] private Image ImgAchievements;
    [SerializeField] private Image ImgLeaderboards;
    [SerializeField] private Sprite SprAchievementsAos;
    [SerializeField] private Sprite SprLeaderboardsAos;

    [SerializeField] private Transform TfmShare;

    private CanvasGroup CanvasGrp;

    // Setup 
    private void Awake() {
        CanvasGrp = GetComponent<CanvasGroup>();

        // Show AoS entities
        if (Application.platform == RuntimePlatform.Android) {
            ImgAchievements.sprite = SprAchievementsAos;
            ImgLeaderboards.sprite = SprLeaderboardsAos;
        }

        // Destroy sharing options if we have none
        if (!SocialManager.IsSupported && !Application.isEditor) {
            // With no social service the two buttons are removed, and share is moved to the first
            // sibling slot so it takes their place.
            Destroy(BtnAchievements.gameObject);
            Destroy(BtnLeaderboards.gameObject);
            // Sibling index 0 puts share first in the layout group.
            TfmShare.SetSiblingIndex(0);
        }
    }

    private void OnEnable() {
        EventManager.OnPrize += OnPrize;
    }

    private void OnDisable() {
        EventManager.OnPrize -= OnPrize;
    }

    private void Deactivate() {
        Destroy(gameObject);
    }

    private void Start() {
        // Spawn a message for viewing the leaderboard
        StartCoroutine(Incentiviser.Spawn(PnlMiddle.transform, PfbIncentive));
    }

    // Called from the menu-achievements-button
    public void ClkAchievements() {
        StartCoroutine(Lockout(BtnAchievements));
        SocialManager.ShowAchievementsUI();
    }

    // Called from the menu-leaderboards-button
    public void ClkLeaderboards() {
        StartCoroutine(Lockout(BtnLeaderboards));
        SocialManager.ShowLeaderboardUI();
    }

    // Called from the menu-options-button
    public void ClkOptions() {
        EventManager.FireOptions();
    }

    // Called from the menu-restart-button
    public void ClkRestart() {
        EventManager.FireRestart();
        Deactivate();
    }

    // Called from the menu-share-button
    public void ClkShare() {
        EventManager.FireShare();
    }

    private void OnPrize(PrizeEventArgs e) {
        if (e.Open) {
            // While a prize is open this menu is hidden and takes no input; interactable is
            // cleared before the fade and set again after it.
            CanvasGrp.interactable = false;
            CanvasGrp.alpha = 0f;
        } else {
            CanvasGrp.alpha = 1f;
            CanvasGrp.interactable = true;
        }
    }

    // Disable the button for a bit (to avoid a bug in the SDKs)
    private IEnumerator Lockout(Button b) {
        b.interactable = false;
        yield return new WaitForSeconds(0.333f);
        b.interactable = true;
    }
}
