/*
 * Shows logo sprites one at a time. Each logo is spawned from a prefab whose click and tween-out
 * both advance to the next one. After the last logo it removes the logo and starts scene loading.
 */
using UnityEngine;
using UnityEngine.UI;


public class LogosMenu : MonoBehaviour {
    [SerializeField] private LoadingMenu MnuLoading;
    [SerializeField] private GameObject PfbLogo;
    [SerializeField] private Sprite[] SprLogos;
    /// <summary>
    /// An index into SprLogos; it reaches Length once the sequence is done.
    /// </summary>
    private int LogoId;
    private GameObject ActiveLogo;

    private void Start() {
        LogoId = 0;
        ActiveLogo = SpawnLogo(SprLogos[LogoId]);
    }
    
    // Called from the logosmenu-button
    public void ClkLogo() {
        Next();
    }

    public void Next() {
        LogoId++;

        if (LogoId < SprLogos.Length) {
            Destroy(ActiveLogo);
            ActiveLogo = SpawnLogo(SprLogos[LogoId]);
        } else if (LogoId == SprLogos.Length) {
            Destroy(ActiveLogo);
            ActiveLogo = null;
            MnuLoading.Load();
        }
    }

    private GameObject SpawnLogo(Sprite spr) {
        GameObject logo = Instantiate(PfbLogo);
        logo.transform.SetParent(transform, false);

        // Bind button event
        Button btn = logo.GetComponent<Button>();
        btn.onClick.AddListener(ClkLogo);

        // Bind tween event
        Crystal.TweenCollection twn = logo.GetComponentInChildren<Crystal.TweenCollection>();
        twn.OutEvent.AddListener(Next);

        // Set sprite
        Image img = logo.transform.GetChild(0).GetComponent<Image>();
        img.sprite = spr;

        return logo;
    }
}
