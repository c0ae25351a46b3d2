using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// When the player decides to play the Versus Mode, they are greeted with this menu that asks them to
/// select their ante or initial bet.
/// </summary>
public class AnteMenu : BackMenu
{
    /// <summary>
    /// AnteMenu offers three fixed stakes, indexed 0 to 2 into Versus.Antes.
    /// </summary>
    [SerializeField] private Crystal.TweenCollection TwnCol = null;
    [SerializeField] private Button BtnAnte0 = null;
    [SerializeField] private Button BtnAnte1 = null;
    [SerializeField] private Button BtnAnte2 = null;
    [SerializeField] private Text TxtAnte0 = null;
    [SerializeField] private Text TxtAnte1 = null;
    [SerializeField] private Text TxtAnte2 = null;

    //*********************************
    // Setup and Takedown
    //*********************************

    protected override void Awake()
    {
        base.Awake();

        RefreshButtons();
    }

    public void Deactivate()
    {
        Destroy(gameObject);
    }

    private void RefreshButtons()
    {
        // A stake button is enabled only when the player holds at least that many coins;
        // Versus.Antes needs at least three entries.
        BtnAnte0.interactable = Coins.Total >= Versus.Antes[0];
        BtnAnte1.interactable = Coins.Total >= Versus.Antes[1];
        BtnAnte2.interactable = Coins.Total >= Versus.Antes[2];

        TxtAnte0.text = Versus.Antes[0].ToString();
        TxtAnte1.text = Versus.Antes[1].ToString();
        TxtAnte2.text = Versus.Antes[2].ToString();
    }

    public void BtnAnte(int anteId)
    {
        // The menu is not destroyed here; the out tweens run, and Deactivate must be called
        // separately to remove it.
        EventManager.FireMatchmake(new MatchmakeEventArgs(anteId));
        TwnCol.RunTweenOuts();
    }
}
