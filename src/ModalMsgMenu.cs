/*
 * A modal message box that shows either raw strings or localization keys for its title and body.
 * For keys it attaches a LocText component on demand; for raw text it removes that component so
 * localization doesn't overwrite the text. Either way the body scrolls back to the top. On close
 * it raises a closed event carrying its id, unless the id is None.
 */
using Crystal;

using UnityEngine;
using UnityEngine.UI;

public class ModalMsgMenu : BackMenu {
    [SerializeField] private Scrollbar ScbBody;
    [SerializeField] private Text TxtTitle;
    [SerializeField] private Text TxtBody;
    private LocText LocTitle;
    private LocText LocBody;
    
    // The id is used to identify the modal msg closure type between fire and handle
    public ModalMsgId Id { get; private set; }

    // Called from modalmsg-backbutton, modalmsg-closebutton, and also from the modalmsg-downarrow popover controller
    public void Deactivate() {
        if (Id != ModalMsgId.None) {
            EventManager.FireModalMsgClosed(new ModalMsgClosedEventArgs(Id));
        }

        Destroy(gameObject);
    }

    public void SetId(ModalMsgId id) {
        Id = id;
    }
    
    public void SetText(string title, string body) {
        RemoveLocTitle();
        TxtTitle.text = title;

        RemoveLocBody();
        TxtBody.text = body;

        ScrollToTop();
    }
    
    public void SetKeys(string title, string body) {
        // An empty key clears the text and drops the LocText, so a stale key won't repaint it.
        if (string.IsNullOrEmpty(title)) {
            RemoveLocTitle();
            TxtTitle.text = string.Empty;
        } else {
            AddLocTitle();
            LocTitle.SetKey(title);
        }

        if (string.IsNullOrEmpty(body)) {
            RemoveLocBody();
            TxtBody.text = string.Empty;
        } else {
            AddLocBody();
            LocBody.SetKey(body);
        }
        
        ScrollToTop();
    }

    private void AddLocTitle() {
        if (LocTitle == null) {
            // Added once and reused on later SetKeys calls; right-to-left support is enabled at
            // creation.
            LocTitle = TxtTitle.gameObject.AddComponent<LocText>();
            LocTitle.SupportRightToLeft();
        }
    }

    private void RemoveLocTitle() {
        if (LocTitle != null) {
            Destroy(LocTitle);
        }
    }

    private void AddLocBody() {
        if (LocBody == null) {
            // Same pattern as the title: created once, then only its key changes.
            LocBody = TxtBody.gameObject.AddComponent<LocText>();
            LocBody.SupportRightToLeft();
        }
    }

    private void RemoveLocBody() {
        if (LocBody != null) {
            Destroy(LocBody);
        }
    }

    private void ScrollToTop() {
        StartCoroutine(Util.ScrollAfter(2, ScbBody, 1f));
    }
}
