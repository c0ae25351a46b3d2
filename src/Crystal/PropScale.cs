using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// PropCurve animation of local scale.
    /// </summary>
    public class PropScale : PropCurve
    {
        [SerializeField] private Vector3 Target = Vector3.one;
        private Vector3 FromScale;
        private Vector3 ToScale;

        #region Behaviour
        void Awake ()
        {
            Init ();
        }

        private void Init ()
        {
            // Start scale is whatever the object has when Init runs.
            FromScale = transform.localScale;
            // Target is absolute, unlike the offsets used by rotate and translate.
            ToScale = Target;
        }

        /// <summary>
        /// Use during runtime to configure if needed.
        /// </summary>
        public void Set (TweenCurve curve, float loopTime, bool playOnStart, Vector3 target)
        {
            Curve = curve;
            LoopTime = loopTime;
            PlayOnStart = playOnStart;
            Target = target;

            // Calling mid-animation takes the current scale as the new start.
            Init ();
        }

        /// <summary>
        /// Update the animation applied to this object.
        /// </summary>
        /// <param name="elapsed">Elapsed.</param>
        protected override void UpdateAnim (float elapsed)
        {
            // The curve may overshoot 0 to 1, extrapolating past Target.
            transform.localScale = GetVector3Curve (FromScale, ToScale, elapsed);
        }
        #endregion
    }
}
