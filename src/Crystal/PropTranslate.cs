using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// PropCurve animation of local position.
    /// </summary>
    public class PropTranslate : PropCurve
    {
        [SerializeField] private Vector3 Offset = Vector3.zero;
        private Vector3 FromPos;
        private Vector3 ToPos;

        #region Behaviour
        void Awake ()
        {
            Init ();
        }

        private void Init ()
        {
            FromPos = transform.localPosition;
            // Offset is relative to the local position captured at Init.
            ToPos = FromPos + Offset;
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

            // Calling mid-animation takes the current position as the new start.
            Init ();
        }

        /// <summary>
        /// Update the animation applied to this object.
        /// </summary>
        /// <param name="elapsed">Elapsed.</param>
        protected override void UpdateAnim (float elapsed)
        {
            // Drives local position, so it moves with the parent.
            transform.localPosition = GetVector3Curve (FromPos, ToPos, elapsed);
        }
        #endregion
    }
}
