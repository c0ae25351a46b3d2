using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// Instantiates a decal projection centered on the game object. Create any decal projection prefab using underlit masked shader and projector component as per Unity tutorial.
    /// </summary>
    public class SimpleDecal : MonoBehaviour
    {
        public enum Activation { OnAwake = 0, OnStart, Scripted }

        [SerializeField] private GameObject PfbDecal;
        [SerializeField] private Vector3 OriginOffset;
        [SerializeField] private Vector3 RayDirection = new Vector3 (0, -1, 0); // Usually straight down
        [SerializeField] private bool WorldSpace;
        [SerializeField] private LayerMask Mask;
        [SerializeField] private float RayLength = 10;
        [SerializeField] private float RotOffset;
        [SerializeField] private Activation ActivationType;
        /// <summary>
        /// Lifts the decal off the surface to avoid z-fighting.
        /// </summary>
        private float Offset = 0.001f;

        private GameObject Decal;

        void Awake ()
        {
            // Activate on a Scripted decal must be called manually; calling twice orphans the
            // first decal.
            if (ActivationType == Activation.OnAwake) { Activate (); }
        }

        void Start ()
        {
            if (ActivationType == Activation.OnStart) { Activate (); }
        }

        void OnDestroy ()
        {
            Destroy (Decal);
        }

        public void Activate ()
        {
            // RayDirection is local unless WorldSpace is set.
            Ray ray = new Ray (transform.position + OriginOffset, WorldSpace ? RayDirection : transform.TransformDirection (RayDirection));

            RaycastHit hit;
            if (Physics.Raycast (ray, out hit, RayLength, Mask))
            {
                // Aligns the decal's up axis with the surface normal.
                Decal = Instantiate (PfbDecal, hit.point + (hit.normal * Offset), Quaternion.FromToRotation (Vector3.up, hit.normal));
                // Spins about the surface normal, the decal's local up axis.
                Decal.transform.Rotate (Vector3.up, RotOffset);
            }
            else
            {
                LogWrap.LogFormat (LogCat.Crystal, "Decal raycast did not hit anything from source object {0} at pos {1}, rot {2}", name, transform.position, transform.rotation.eulerAngles);
            }
        }
    }
}
