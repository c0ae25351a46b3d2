/*
 * Captures one camera frame synchronously through GetScreen and keeps it in Tex. Activate destroys
 * any previous texture first, and IsCapturing is true only during that single call.
 */
using UnityEngine;
namespace Crystal {
    public class CaptureImg : Capture, ICapture {
        public Texture2D Tex { get; private set; }

        private void OnDestroy() {
            Deactivate();
        }

        public void Activate() {
            if (!this.IsCapturing) {
                Clear();
                RunCapture();
            }
        }

        public void Deactivate() {
            IsCapturing = false;
            Clear();
        }

        public void Clear() {
            if (Tex != null) {
                GameObject.Destroy(Tex);
                Tex = null;
            }
        }

        private void RunCapture() {
            IsCapturing = true;
            Tex = base.GetScreen();
            IsCapturing = false;
        }
    }
}
