/*
 * Scales the target between two absolute scales, not offsets, with SnapToFrom placing the start
 * scale and Run animating it each frame.
 */
using UnityEngine;
using System.Collections;

namespace Crystal
{
    [System.Serializable]
    public class TweenScale : Tween
    {
        /// <summary>
        /// Both default to one, so an enabled tween left unedited keeps the normal size.
        /// </summary>
        [SerializeField] private Vector3 FromScale = new Vector3(1f, 1f, 1f);
        [SerializeField] private Vector3 ToScale = new Vector3(1f, 1f, 1f);

        public override void Init(RectTransform rectTfm, bool loop, int loopLimit = 0)
        {
            base.Init(rectTfm, loop, loopLimit);
            if (Enabled)
            {
                Style = TweenStyle.Scale;
            }
        }

        public override void SnapToFrom()
        {
            if (Enabled)
            {
                RectTfm.localScale = GetVector3(FromScale, ToScale, 0f);
            }
        }

        public override IEnumerator Run()
        {
            if (Enabled)
            {
                StopCommand = false;

                // Log
                if (LogWrap.DbgTween)
                {
                    LogDelay(RectTfm, RectTfm.localScale.ToString("F3"));
                }

                // Wait
                if (Delay > 0f)
                {
                    yield return new WaitForSeconds(Delay);
                }

                // Animate
                AudioWrap.Play(AudCat.Sfx, AudStart, OnStart);
                float elapsed = 0f;
                // Runs once for Length seconds, or on through ContinueLooping for a loop tween.
                while (elapsed < Length || ContinueLooping(elapsed))
                {
                    // With a curve, from 0 to 1 and a curve peak of 1.2 gives a scale of 1.2,
                    // since the curve scales the whole difference.
                    RectTfm.localScale = GetVector3(FromScale, ToScale, elapsed);

                    if (LogWrap.DbgTween)
                    {
                        LogTween(RectTfm, elapsed, FromScale.ToString("F3"), ToScale.ToString("F3"), RectTfm.localScale.ToString("F3"));
                    }

                    yield return null;
                    elapsed += Time.deltaTime;
                    // A stop leaves the last frame's scale in place, with no end snap or end clip.
                    if (StopCommand) { StopCommand = false; yield break; }
                }

                // End
                RectTfm.localScale = GetVector3(FromScale, ToScale, Length);
                AudioWrap.Play(AudCat.Sfx, AudEnd, OnEnd);

                // Log
                if (LogWrap.DbgTween)
                {
                    LogTween(RectTfm, elapsed, FromScale.ToString("F3"), ToScale.ToString("F3"), RectTfm.localScale.ToString("F3"));
                }
            }
        }
    }
}
