/*
 * Shows the avatar info control only when the current avatar has info text, and raises the
 * avatar-info event when activated.
 */
using UnityEngine;

public class AvatarInfo : MonoBehaviour
{
    private CanvasGroup CanvasGrp;

    //------------------------------

    private void Awake()
    {
        CanvasGrp = GetComponent<CanvasGroup>();
    }

    private void OnEnable()
    {
        EventManager.OnAvatar += Refresh;
    }

    private void OnDisable()
    {
        EventManager.OnAvatar -= Refresh;
    }

    public void Activate()
    {
        EventManager.FireAvatarInfo();
    }

    private void Refresh(AvatarEventArgs e)
    {
        // Alpha 0 with interactable off hides the control but keeps the object enabled, so it
        // still receives avatar events.
        if (string.IsNullOrEmpty(e.Definition.Info))
        {
            CanvasGrp.interactable = false;
            CanvasGrp.alpha = 0f;
        }

        else
        {
            CanvasGrp.alpha = 1f;
            CanvasGrp.interactable = true;
        }
    }

}
