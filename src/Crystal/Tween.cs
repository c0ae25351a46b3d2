/*
 * Shared base for the UI tweens. Init stores the target RectTransform and loop settings and adds
 * audio sources, but only when the tween is enabled. Subclasses implement SnapToFrom to place the
 * target at its start value, and Run as a coroutine that waits Delay, steps a value each frame
 * through GetFloat or GetVector3, then snaps to the end. Stop sets a flag that the running
 * coroutine reads after its next frame, and TotalTime lets callers schedule one phase after
 * another.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using System.Collections;

namespace Crystal
{
    [System.Serializable]
    public abstract class Tween
    {
        [SerializeField] protected bool Enabled;
        [SerializeField] protected float Delay;
        [SerializeField] protected float Length;
        [SerializeField] protected AudioClip OnStart;
        [SerializeField] protected AudioClip OnEnd;
        [SerializeField] protected AudioMixerGroup MixGroup;
        [SerializeField] protected TweenCurve Curve;

        protected TweenStyle Style;
        protected RectTransform RectTfm;
        protected bool Loop;
        protected int LoopLimit;
        protected AudioSource AudStart;
        protected AudioSource AudEnd;

        /// <summary>
        /// Set by Stop. Each Run clears it at its start and again when it breaks out, so a stop
        /// requested while no Run is active is discarded by the next Run.
        /// </summary>
        protected bool StopCommand;

        public abstract void SnapToFrom();
        public abstract IEnumerator Run();

        public bool IsEnabled { get { return Enabled; } }
        /// <summary>
        /// Does not check Enabled. Delay 0.5, Length 2 and LoopLimit 3 give 6.5; a loop with no
        /// limit gives float.MaxValue, so a wait on it never ends.
        /// </summary>
        public float TotalTime { get { return Loop ? (LoopLimit > 0 ? Delay + Length * LoopLimit : float.MaxValue) : Delay + Length; } }

        public virtual void Init(RectTransform rectTfm, bool loop, int loopLimit = 0)
        {
            // this function only acts on what it needs, but so Derived type classes can have the same Init Signature.
            if (Enabled)
            {
                RectTfm = rectTfm;
                Loop = loop;
                LoopLimit = loopLimit;

                if (OnStart != null)
                {
                    AudStart = AudioWrap.AddSource(rectTfm.gameObject, MixGroup, volume: 1f);
                }
                if (OnEnd != null)
                {
                    AudEnd = AudioWrap.AddSource(rectTfm.gameObject, MixGroup, volume: 1f);
                }
            }
        }

        public void Stop()
        {
            AudioWrap.Stop(AudStart);
            // Only a flag: the target keeps whatever value the last frame set, and the end snap
            // and end clip are skipped.
            StopCommand = true;
        }

        protected bool ContinueLooping(float time)
        {
            // A LoopLimit of zero or less loops forever; with Length 2 and LoopLimit 3, looping
            // continues while time is under 6.
            return Loop && (LoopLimit <= 0 || time < Length * LoopLimit);
        }

        protected Vector3 GetVector3(Vector3 from, Vector3 to, float time)
        {
            return Curve != null ? GetVector3Curve(from, to, time) : GetVector3Linear(from, to, time);
        }

        private Vector3 GetVector3Curve(Vector3 from, Vector3 to, float time)
        {
            // The curve value scales the whole from-to difference, so curve values above 1
            // overshoot; a zero Length returns to at once.
            return Length != 0 ? from + Curve.Curve.Evaluate(GetNormalisedTime(time, Length)) * (to - from) : to;
        }

        private Vector3 GetVector3Linear(Vector3 from, Vector3 to, float time)
        {
            return Length != 0 ? Vector3.Lerp(from, to, GetNormalisedTime(time, Length)) : to;
        }

        protected float GetFloat(float from, float to, float time)
        {
            return Curve != null ? GetFloatCurve(from, to, time) : GetFloatLinear(from, to, time);
        }

        private float GetFloatCurve(float from, float to, float time)
        {
            return Length != 0 ? from + Curve.Curve.Evaluate(GetNormalisedTime(time, Length)) * (to - from) : to;
        }

        private float GetFloatLinear(float from, float to, float time)
        {
            return Length != 0 ? Mathf.Lerp(from, to, GetNormalisedTime(time, Length)) : to;
        }

        private float GetNormalisedTime(float time, float length)
        {
            // Exactly Length maps to 1 so the final snap lands on the end value instead of
            // wrapping to 0; otherwise time wraps, so Length 2 and time 5 give 0.5.
            return time == Length ? 1f : (time % length) / length;
        }

        protected void LogDelay(RectTransform rectTfm, string current)
        {
            Debug.LogFormat("{0} Tween is Starting: <b>Time</b> Delay {1:F3}, Real {2:F3}, Scale {3:F3}\n<b>{4}</b> Current {5}",
                rectTfm.name, Delay, Time.realtimeSinceStartup, Time.timeScale, Style, current);
        }

        protected void LogTween(RectTransform rectTfm, float elapsed, string from, string to, string current)
        {
            Debug.LogFormat("{0} Tween is Animating: <b>Time</b> Elapsed {1:F3}/{2:F3}, Delta {3:F3}, Real {4:F3}, Scale {5:F3}\n<b>{6}</b> From {7}, To {8}, Current {9}",
                rectTfm.name, elapsed, Length, Time.deltaTime, Time.realtimeSinceStartup, Time.timeScale, Style, from, to, current);
        }
    }
}
