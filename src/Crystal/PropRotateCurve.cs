using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// PropCurve animation of local rotation.
    /// </summary>
    public class PropRotateCurve : PropCurve
    {
        [SerializeField] private Vector3 Offset = Vector3.zero;
        private Vector3 FromRot;
        private Vector3 ToRot;

        #region Behaviour
        void Awake ()
        {
            // Captures the pose in Awake, before PropCurve.Start begins playing.
            Init ();
        }

        private void Init ()
        {
            // Euler angles are normalised to 0 to 360, so the start may differ numerically from
            // the inspector value.
            FromRot = transform.localRotation.eulerAngles;
            ToRot = FromRot + Offset;
        }

        /// <summary>
        /// Use during runtime to configure if needed.
        /// </summary>
        public void Set (TweenCurve curve, float loopTime, bool playOnStart, Vector3 offset)
        {
            Curve = curve;
            LoopTime = loopTime;
            PlayOnStart = playOnStart;
            Offset = offset;

            // Re-reads the current rotation as the new start, so calling mid-animation shifts the
            // base.
            Init ();
        }

        /// <summary>
        /// Update the animation applied to this object.
        /// </summary>
        /// <param name="elapsed">Elapsed.</param>
        protected override void UpdateAnim (float elapsed)
        {
            // Interpolated per Euler component, not by quaternion slerp.
            transform.localRotation = Quaternion.Euler (GetVector3Curve (FromRot, ToRot, elapsed));
        }
        #endregion
    }
}
