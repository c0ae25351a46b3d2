using Crystal;
using UnityEngine;

/// <summary>
/// Triggers mechanics involving the player's drag collider.
/// </summary>
public class PlayerDrag : MonoBehaviour
{
    /// <summary>
    /// Player drag collider touching a block collider.
    /// </summary>
    public void DragStop()
    {
        // Forwards the contact as a global event; this object does no other work.
        EventManager.FireDragStop();
    }
}
