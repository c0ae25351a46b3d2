/*
 * Fades the target's CanvasGroup alpha from FromAlpha to ToAlpha, so the target needs a
 * CanvasGroup; Init only adds the style on top of the base setup.
 */
using UnityEngine;
using System.Collections;

namespace Crystal
{
    [System.Serializable]
    public class TweenAlpha : Tween
    {
        /// <summary>
        /// Both default to 1, so an enabled tween left unedited holds the element fully opaque.
        /// </summary>
        [SerializeField] private float FromAlpha = 1f;
        [SerializeField] private float ToAlpha = 1f;

        public override void Init(RectTransform rectTfm, bool loop, int loopLimit = 0)
        {
            base.Init(rectTfm, loop, loopLimit);
            if (Enabled)
            {
                Style = TweenStyle.Alpha;
            }
        }

        public override void SnapToFrom()
        {
            if (Enabled)
            {
                // Time 0 gives FromAlpha on the linear path, and FromAlpha plus curve(0) times the
                // difference with a curve.
                RectTfm.GetComponent<CanvasGroup>().alpha = GetFloat(FromAlpha, ToAlpha, 0f);
            }
        }

        public override IEnumerator Run()
        {
            if (Enabled)
            {
                StopCommand = false;
                CanvasGroup cg = RectTfm.GetComponent<CanvasGroup>();

                // Log
                if (LogWrap.DbgTween)
                {
                    LogDelay(RectTfm, cg.alpha.ToString("F3"));
                }

                // Wait
                if (Delay > 0f)
                {
                    yield return new WaitForSeconds(Delay);
                }

                // Animate
                AudioWrap.Play(AudCat.Sfx, AudStart, OnStart);
                float elapsed = 0f;
                // The first test plays one pass; ContinueLooping keeps a looping tween going past
                // Length.
                while (elapsed < Length || ContinueLooping(elapsed))
                {
                    cg.alpha = GetFloat(FromAlpha, ToAlpha, elapsed);

                    if (LogWrap.DbgTween)
                    {
                        LogTween(RectTfm, elapsed, FromAlpha.ToString("F3"), ToAlpha.ToString("F3"), cg.alpha.ToString("F3"));
                    }

                    yield return null;
                    elapsed += Time.deltaTime;
                    if (StopCommand) { StopCommand = false; yield break; }
                }

                // End
                cg.alpha = GetFloat(FromAlpha, ToAlpha, Length);
                AudioWrap.Play(AudCat.Sfx, AudEnd, OnEnd);

                // Log
                if (LogWrap.DbgTween)
                {
                    LogTween(RectTfm, elapsed, FromAlpha.ToString("F3"), ToAlpha.ToString("F3"), cg.alpha.ToString("F3"));
                }
            }
        }
    }
}
