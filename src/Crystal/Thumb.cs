using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// Generates thumbnails for rendered objects with alpha channel available.
    /// </summary>
    [RequireComponent (typeof (Camera))]
    public class Thumb : MonoBehaviour
    {
        public RenderTexture RendTex;
        public GameObject[] Objects;
        public bool UseAlpha = true;
        /// <summary>
        /// Output folder, relative path with trailing slash.
        /// </summary>
        public string Dir = "CrystalFramework/Thumbnail/Thumbs/";
    }
}
