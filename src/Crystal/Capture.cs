/*
 * Renders the attached camera into a serialized RenderTexture and copies the result into a new
 * Texture2D. If a watermark texture is set, it is stamped onto that copy. The file also offers a
 * square screen grab and JPG/PNG encoding. Saved files go under the persistent data path with a
 * numeric suffix. Subclasses drive capture through the protected GetScreen and GetSquare and the
 * IsCapturing flag.
 */
using System.IO;
using UnityEngine;

namespace Crystal {
    [RequireComponent(typeof(Camera))]
    public class Capture : MonoBehaviour {
        [SerializeField]
        protected RenderTexture CapTex;
        [SerializeField]
        protected Texture2D Watermark;

        protected Camera Cam;

        public bool IsCapturing { get; protected set; }

        protected virtual void Awake() {
            Cam = GetComponent<Camera>();
        }

        /// <summary>
        /// Remembers the active RenderTexture, renders the camera into CapTex, and reads it back
        /// while CapTex is active, since ReadPixels copies from the active target. It then restores
        /// the previous target. The copy is RGB24, so alpha is dropped. The caller owns the
        /// returned texture and must destroy it.
        /// </summary>
        protected Texture2D GetScreen() {
            RenderTexture RT = RenderTexture.active;
            RenderTexture tgtText = this.CapTex;
            Cam.targetTexture = tgtText;
            RenderTexture.active = tgtText;
            Cam.Render();
            Cam.targetTexture = null;
            Texture2D tex2D = new Texture2D(CapTex.width, CapTex.height, TextureFormat.RGB24, false); // false = no mipmaps. No mip-maps are rendered, so set this to false.
            tex2D.ReadPixels(new Rect(0, 0, CapTex.width, CapTex.height), 0, 0);
            tex2D.Apply();

            if (Watermark != null) {
                AddWatermark(Watermark, tex2D);
            }
            RenderTexture.active = RT;

            LogWrap.Log(LogCat.Capture, "Captured screen at " + Time.time);
            return tex2D;
        }

        /// <summary>
        /// Takes the largest centred square. For a 1920x1080 screen, length is 1080, x = 960 - 540
        /// = 420 and y = 0. In portrait 1080x1920, x = 0 and y = 420. It reads from whichever
        /// render target is active when called.
        /// </summary>
        protected Texture2D GetSquare() {
            int length = Mathf.Min(Screen.width, Screen.height);
            int x = Screen.width < Screen.height ? 0 : (Screen.width / 2) - (length / 2);
            int y = (Screen.width < Screen.height) ? (Screen.height / 2) - (length / 2) : 0;
            Texture2D tex2D = new Texture2D(length, length);
            tex2D.ReadPixels(new Rect(x, y, length, length), 0, 0);
            tex2D.Apply();

            LogWrap.Log(LogCat.Capture, "Captured square at " + Time.time);
            return tex2D;
        }

        /// <summary>
        /// Copies every watermark pixel whose alpha is non-zero onto b at the same x,y. The
        /// watermark therefore sits in b's lower-left corner, the texture origin. Pixels are
        /// overwritten, not blended. An oversized watermark only logs an error, and b is returned
        /// unchanged.
        /// </summary>
        public static Texture2D AddWatermark(Texture2D w, Texture2D b) {
            if (w.width > b.width || w.height > b.height) {
                LogWrap.LogErrorFormat("Watermark {0}x{1} has greater width or height than the background image {2}x{3}", w.width, w.height, b.width, b.height);
            } else {
                Color32[] watData = w.GetPixels32();
                for (int i = 0; i < watData.Length; i++) {
                    Color32 cs = watData[i];
                    if (cs.a != 0) {
                        int x = i % w.width;
                        int y = i / w.width;
                        b.SetPixel(x, y, cs);
                    }
                }
                b.Apply();
            }
            return b;
        }

        /// <summary>
        /// SaveToJpg with idx 3 appends to this path, giving ".../OopsImg3.jpg".
        /// </summary>
        protected string GetSavePath() {
            return Application.persistentDataPath + Path.DirectorySeparatorChar + "OopsImg";
        }

        public string SaveToJpg(Texture2D tex, int idx = 0, int quality = 75) {
            byte[] img = ToJpg(tex, quality);
            return Save(img, GetSavePath() + idx + ".jpg");
        }

        public string SaveToPng(Texture2D tex, int idx = 0) {
            byte[] img = ToPng(tex);
            return Save(img, GetSavePath() + idx + ".png");
        }

        byte[] ToJpg(Texture2D tex, int quality = 75) {
            return tex != null ? tex.EncodeToJPG(quality) : null;
        }

        byte[] ToPng(Texture2D tex) {
            return tex != null ? tex.EncodeToPNG() : null;
        }

        /// <summary>
        /// Returns whatever WriteBinaryFile returns and logs only when that path is not null.
        /// </summary>
        string Save(byte[] encImg, string path) {
            string p = Util.WriteBinaryFile(encImg, path);
            if (p != null)
                LogWrap.Log(LogCat.Capture, "Saved captured image to " + path);
            return p;
        }
    }
}
