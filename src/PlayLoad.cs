/*
 * Listens for the post-play event only while enabled and answers it by running the load panel's
 * outgoing tweens. Deactivate removes the whole object.
 */
using Crystal;
using UnityEngine;

public class PlayLoad : MonoBehaviour
{
    [SerializeField]
    private TweenCollection TwnLoad;

    private void OnEnable()
    {
        EventManager.OnPostPlay += RunTweenOuts;
    }

    private void OnDisable()
    {
        EventManager.OnPostPlay -= RunTweenOuts;
    }

    public void Deactivate()
    {
        Destroy(gameObject);
    }

    private void RunTweenOuts()
    {
        TwnLoad.RunTweenOuts();
    }
}
