using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// Base class for material based prop animators.
    /// </summary>
    public class PropMaterial : MonoBehaviour
    {
        #region Required Variables
        protected Renderer Rend;
        /// <summary>
        /// Copy of prop materials that can be animated at run time.
        /// </summary>
        protected Material[] Mats;
        #endregion

        #region Behaviour
        protected virtual void Awake ()
        {
            Rend = GetComponent<Renderer> ();
            // Renderer.materials returns per-renderer instances, which this class must destroy
            // itself.
            Mats = Rend.materials;
        }

        /// <summary>
        /// Destroy all run-time materials.
        /// </summary>
        protected virtual void OnDestroy ()
        {
            // Instanced materials are not freed with the object, so they are destroyed explicitly.
            for (int j = 0; j < Mats.Length; ++j)
            {
                Destroy (Mats [j]);
            }
        }
        #endregion
    }
}
