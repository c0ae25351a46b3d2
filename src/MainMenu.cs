/*
 * Controls the main menu. Each frame it moves the title to a landscape or portrait height chosen
 * from the main camera's aspect ratio. The mode button shows the current game mode's icon and a
 * localized stat, either the high score or challenge progress. That display is set on start and
 * refreshed when a mode event arrives, and the buttons only raise events.
 */
using UnityEngine;
using UnityEngine.UI;

using Crystal;

public class MainMenu : MonoBehaviour {
    [SerializeField] private RectTransform TfmTitle;
    [SerializeField] private float TitleLandY;
    [SerializeField] private float TitlePortY;

    [SerializeField] private Image ImgMode;
    [SerializeField] private LocText LocMode;
    [SerializeField] private Sprite SprEndless;
    [SerializeField] private Sprite SprChallenge;
    [SerializeField] private Sprite SprScream;
    [SerializeField] private Sprite SprVersus;

    /// <summary>
    /// Found by tag in Awake; PositionTitle reads its aspect every frame.
    /// </summary>
    private Camera CamMain;

    private void Awake() {
        CamMain = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
    }
    
    private void Start() {
        SetMode(Settings.Mode);
    }

    private void OnEnable() {
        EventManager.OnMode += OnMode;
    }

    private void OnDisable() {
        EventManager.OnMode -= OnMode;
    }
    
    public void Deactivate() {
        Destroy(gameObject);
    }

    private void Update() {
        PositionTitle();
    }

    private void PositionTitle() {
        if (IsLandscape()) {
            // It writes only when the height differs, so a settled title isn't reassigned every
            // frame. For example, an aspect of 1920/1080 ≈ 1.78 picks TitleLandY, while 1080/1920
            // ≈ 0.56 picks TitlePortY.
            if (TfmTitle.anchoredPosition.y != TitleLandY) {
                TfmTitle.anchoredPosition = new Vector2(TfmTitle.anchoredPosition.x, TitleLandY);
            }
        } else if (IsPortrait()) {
            if (TfmTitle.anchoredPosition.y != TitlePortY) {
                TfmTitle.anchoredPosition = new Vector2(TfmTitle.anchoredPosition.x, TitlePortY);
            }
        }
    }

    private bool IsLandscape() {
        return (CamMain.aspect > 1f);
    }

    private bool IsPortrait() {
        // A square view (aspect exactly 1) counts as portrait, so the two checks cover every
        // aspect and one branch of PositionTitle always runs.
        return (CamMain.aspect <= 1f);
    }

    private void SetMode(GameMode m) {
        switch (m) { 
            case GameMode.Endless:
                ImgMode.sprite = SprEndless;
                LocMode.SetKeyVars("HighScore", Score.GetHighScore(m));
                break;
            case GameMode.Challenge:
                ImgMode.sprite = SprChallenge;
                // Challenge shows level progress under its own key; the other three modes pass
                // their mode to GetHighScore, so each gets its own score.
                LocMode.SetKeyVars("ChLevel", Challenge.GetProgress());
                break;
            case GameMode.Scream:
                ImgMode.sprite = SprScream;
                LocMode.SetKeyVars("HighScore", Score.GetHighScore(m));
                break;
            case GameMode.Versus:
                ImgMode.sprite = SprVersus;
                LocMode.SetKeyVars("HighScore", Score.GetHighScore(m));
                break;
            default:
                // An unlisted mode leaves the previous sprite and text in place and only logs.
                LogWrap.LogError("Unhandled mode in main menu mode select button: " + m);
                break;
        }
    }

    // Called from the menu-fanout-button
    public void ClkFanout() {
        EventManager.FireFanout();
    }
 
    // Called from the main-menu-mode-button 
    public void ClkMode() {
        EventManager.FireModeMenu();
    }

    private void OnMode(ModeEventArgs e) {
        SetMode(e.Mode);
    }
}
