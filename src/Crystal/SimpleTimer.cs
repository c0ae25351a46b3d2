using UnityEngine;
using UnityEngine.UI;

namespace Crystal
{
    /// <summary>
    /// Simple timer that can be placed on an object with Text component attached. Counts up in seconds from zero.
    /// </summary>
    public class SimpleTimer : MonoBehaviour
    {
        [SerializeField] private string TimerFormat = "{0:F2}s";
        private Text TxtTime;
        private float AccumTime;

        void Awake ()
        {
            // Needs a Text on the same object; Update throws without one.
            TxtTime = GetComponent<Text> ();
        }

        void Update ()
        {
            // Scaled time, so pausing via timeScale pauses the timer.
            AccumTime += Time.deltaTime;
            TxtTime.text = GetTimeText ();
        }

        void OnDisable ()
        {
            LogWrap.Log (LogCat.Crystal, "Simple timer ended on " + GetTimeText ());
        }

        private string GetTimeText ()
        {
            // Default format shows 3.14159 as "3.14s".
            return string.Format (TimerFormat, AccumTime);
        }
    }
}
