/*
 * Shows owned and total avatar counts as text, such as 3/10, on each avatar event.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarCount : MonoBehaviour
{
    private Text TxtCount;

    private int RefreshCount;

    //-------------------------------------

    private void Awake()
    {
        TxtCount = GetComponent<Text>();
    }

    private void OnEnable()
    {
        EventManager.OnAvatar += Refresh;
    }

    private void OnDisable()
    {
        EventManager.OnAvatar -= Refresh;
    }    

    private void Refresh(AvatarEventArgs e)
    {
        RefreshCount++;
        TxtCount.text = e.OwnedTotal + "/" + e.AvatarTotal;

        // The intro tweens run only on the second refresh; every later refresh just updates the
        // text.
        if (RefreshCount == 2) { GetComponent<Crystal.TweenCollection>().RunTweenIns(); }
    }
}
