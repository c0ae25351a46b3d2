/*
 * Fills in the active quest's text and status once at start, and destroys the panel as soon as
 * play begins.
 */
using Crystal;
using UnityEngine;

public class QuestMenu : MonoBehaviour
{
    [SerializeField]
    private LocText TxtQuest;

    private void OnEnable()
    {
        EventManager.OnPlay += Deactivate;
    }

    private void OnDisable()
    {
        EventManager.OnPlay -= Deactivate;
    }

    private void Start()
    {
        if (QuestTracker.IsActive())
        {
            // With no active quest, the text is left as the prefab set it.
            TxtQuest.SetKey(QuestTracker.TextKey);
            TxtQuest.SetVars(new object[] { QuestTracker.Status });
        }
    }

    public void Deactivate()
    {
        Destroy(gameObject);
    }
}
