using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

namespace Crystal
{
    /// <summary>
    /// Animates a GameObject using Curve from a TweenCurve component.
    /// </summary>
    public class PropCurve : MonoBehaviour
    {
        [SerializeField] protected float LoopTime = 3f;
        [SerializeField] protected bool PlayOnStart = true;
        [SerializeField] protected TweenCurve Curve;

        protected IEnumerator CrtRun;

        #region Behaviour
        protected virtual void Start ()
        {
            // Zero loops means play forever.
            if (PlayOnStart) { Play (0); }
        }

        /// <summary>
        /// Sets the game playing using the current TweenCurve.
        /// </summary>
        /// <param name="loops">Loops. Use 0 to loop forever, otherwise the number of times to loop.</param>
        public void Play (int loops)
        {
            // Stopping first prevents two coroutines animating the same transform.
            Stop ();

            // Assigned even when Curve is null, so Stop always has the latest enumerator.
            CrtRun = Run (loops);

            if (Curve == null)
            {
                LogWrap.LogError ("No curve found on " + name);
            }
            else
            {
                StartCoroutine (CrtRun);
            }
        }

        /// <summary>
        /// Stops animation playback. Play () needs to be called again to make the animation play again.
        /// </summary>
        public void Stop ()
        {
            if (CrtRun != null)
            {
                StopCoroutine (CrtRun);
            }
        }

        private IEnumerator Run (int loops)
        {
            float elapsed = 0f;

            while (ContinueLooping (elapsed, loops))
            {
                UpdateAnim (elapsed);

                yield return null;

                // Time advances after the yield, so the first frame shows elapsed 0.
                elapsed += Time.deltaTime;
            }

            // A finite play ends on the end pose.
            UpdateAnim (LoopTime);
        }

        /// <summary>
        /// Moves to the first frame of the animation.
        /// </summary>
        public void Reset ()
        {
            UpdateAnim (0f);
        }

        protected virtual void UpdateAnim (float elapsed)
        {
        }
        #endregion

        #region Utils
        protected Vector3 GetVector3Curve (Vector3 from, Vector3 to, float time)
        {
            // A zero LoopTime would divide by zero, so the start value is returned instead.
            return Curve == null || LoopTime == 0f ? from : from + Curve.Curve.Evaluate (GetNormalisedTime (time, LoopTime)) * (to - from);
        }

        private float GetNormalisedTime (float time, float length)
        {
            // Exactly LoopTime maps to 1 rather than wrapping to 0, so a finite play can land on
            // the end pose.
            return (time == LoopTime) ? 1f : (time % LoopTime) / LoopTime;
        }

        private bool ContinueLooping (float elapsed, int loops)
        {
            // Example: LoopTime 3 and 2 loops stops once elapsed reaches 6.
            return (loops <= 0 || elapsed < LoopTime * loops);
        }
        #endregion
    }
}
