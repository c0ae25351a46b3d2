using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// Makes objects spin.
    /// </summary>
    public class PropRotate : MonoBehaviour
    {
        [SerializeField] private Vector3 Speed;

        void Update ()
        {
            // Speed is in degrees per second about each local axis.
            transform.Rotate (Speed * Time.deltaTime);
        }

        /// <summary>
        /// Set at runtime.
        /// </summary>
        public void Set (Vector3 speed)
        {
            Speed = speed;
        }
    }
}
