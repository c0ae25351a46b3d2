using Crystal;

using UnityEngine;

public class LanguageMenu : BackMenu {
    private TweenCollection TweenCol;

    protected override void Awake() {
        base.Awake();
        TweenCol = GetComponent<TweenCollection>();
    }

    // Close the menu once a language has been picked
    private void OnEnable() {
        // Any language change runs the close tweens, so the menu closes after one pick.
        Loc.OnLanguageChange += TweenCol.RunTweenOuts;
    }

    private void OnDisable() {
        Loc.OnLanguageChange -= TweenCol.RunTweenOuts;
    }
}
