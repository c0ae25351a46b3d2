using UnityEngine;
using UnityEngine.UI;

namespace Crystal {
    /// <summary>
    /// Shows current and average FPS (frames per second) on given labels.
    /// </summary>
    public class FpsDisplay : MonoBehaviour {
        /// <summary>
        /// FPS display format string.
        /// </summary>
        [SerializeField]
        private string FpsFormat = "{0:F1}";
        /// <summary>
        /// Update Frequency, generally value from 0.5 to 2 is great.
        /// </summary>
        [SerializeField]
        private float UpdateInterval = 1.0f;
        /// <summary>
        /// Current fps counter.
        /// </summary>
        [SerializeField]
        private Text TxtCurr;
        /// <summary>
        /// Average fps counter.
        /// </summary>
        [SerializeField]
        private Text TxtAvg;

        float Accum;
        float Frames;
        float TimeLeft;

        float TotAccum;
        float TotFrames;

        void Start() {
            TimeLeft = UpdateInterval;
        }

        void Update() {
            if (Time.timeScale == 0f || Time.deltaTime == 0f) return;

            float delta = Time.deltaTime / Time.timeScale;
            TimeLeft -= delta;
            Accum += delta;
            Frames += 1;

            TotAccum += delta;
            TotFrames += 1;
            // Update once per interval
            if (TimeLeft <= 0.0f) {
                float fpsCurr = Accum == 0.0f ? 0.0f : (Frames / Accum);
                TxtCurr.text = string.Format("FPS: " + FpsFormat, fpsCurr);
                TxtCurr.color = GetColor(fpsCurr);

                TimeLeft = UpdateInterval;
                Accum = 0.0f;
                Frames = 0.0f;

                float fpsAvg = TotAccum == 0.0f ? 0.0f : (TotFrames / TotAccum);
                TxtAvg.text = string.Format("Avg: " + FpsFormat, fpsAvg);
                TxtAvg.color = GetColor(fpsAvg);

                SendToTop();
            }
        }

        Color GetColor(float fps) {
            return fps < 10 ? Color.red : fps < 30 ? Color.yellow : Color.green;
        }

        void SendToTop() {
            if (transform.parent.GetChild(transform.parent.childCount - 1) != transform) {
                transform.SetAsLastSibling();
            }
        }
    }
}
