/*
 * Runs the prize screen. Clicking the prize hides both prize buttons and starts the tagged
 * PrizeMachine. The machine's callback reveals Done and reports an achievement, and Done fires a
 * prize event and destroys the menu.
 */
using Crystal;
using UnityEngine;
using UnityEngine.UI;

public class PrizeMenu : MonoBehaviour
{
    [SerializeField]
    private Button BtnPrize;
    [SerializeField]
    private Button BtnPrizeBg;
    [SerializeField]
    private Button BtnDone;
    private PrizeMachine Machine;

    private void Awake()
    {
        // An object tagged PrizeMachine must exist when this wakes. Otherwise FindWithTag returns
        // null and GetComponent throws.
        Machine = GameObject.FindWithTag("PrizeMachine").GetComponent<PrizeMachine>();
    }

    private void Deactivate()
    {
        Destroy(gameObject);
    }

    public void ClkPrize()
    {
        BtnPrize.gameObject.SetActive(false);
        BtnPrizeBg.gameObject.SetActive(false);
        Machine.Play(OnPrizeRewarded);
    }

    public void ClkDone()
    {
        EventManager.FirePrize(new PrizeEventArgs(false));
        Deactivate();
    }

    private void OnPrizeRewarded()
    {
        BtnDone.gameObject.SetActive(true);

        SocialManager.ReportAchievement("ACHIEVEMENT_ID_PLACEHOLDER", SocialManager.ProgressComplete, false);
    }
}
