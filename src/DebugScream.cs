using UnityEngine;
using UnityEngine.UI;

public class DebugScream : MonoBehaviour
{
    // Fields
    private Text TxtScream; // Screams text

    private void Awake()
    {
        // Load components
        TxtScream = GetComponent<Text>();
    }

    /// <summary>
    /// Shows scream info only in Scream mode; in other modes the text is cleared once and the
    /// assignment is then skipped on later frames.
    /// </summary>
    private void Update()
    {
        // Check active
        if(Settings.Mode == GameMode.Scream)
        {
            // Set info
            TxtScream.text = Scream.GetInfo();
        }   
        else if(TxtScream.text != string.Empty)
        {
            // Set off
            TxtScream.text = string.Empty;
        }
    }
}
