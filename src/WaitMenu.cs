/*
 * Wait overlay that destroys itself when a wait event with a matching Id turns waiting off. Events
 * for other ids, or ones turning waiting on, are ignored.
 */
using UnityEngine;

public class WaitMenu : MonoBehaviour
{
    public string Id { get; set; }

    private void OnEnable()
    {
        EventManager.OnWait += OnWait;
    }

    private void OnDisable()
    {
        EventManager.OnWait -= OnWait;
    }

    private void Deactivate()
    {
        Destroy(gameObject);
    }

    private void OnWait(WaitEventArgs e)
    {
        if (!e.Enable && e.Id == Id)
        {
            Deactivate();
        }
    }
}
