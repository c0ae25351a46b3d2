/*
 * Sets the current avatar's localized name on each avatar event and plays the intro tweens once.
 */
using UnityEngine;
using Crystal;

public class AvatarName : MonoBehaviour
{
    private LocText LocName;

    private int RefreshCount;

    [SerializeField]
    private int RefreshThreshold = 1;

    //-------------------------------------

    private void Awake()
    {
        LocName = GetComponent<LocText>();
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
        LocName.SetKey(e.Definition.Name);

        // The count keeps rising, so the tweens fire only on the refresh that equals
        // RefreshThreshold. A threshold of 0 or less never fires.
        if (RefreshCount == RefreshThreshold) { GetComponent<Crystal.TweenCollection>().RunTweenIns(); }
    }

}
