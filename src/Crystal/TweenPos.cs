/*
 * Moves the target's anchoredPosition between two offsets measured from where it sat when Init
 * ran, with SnapToFrom placing it at the start and Run animating it each frame.
 */
using UnityEngine;
using System.Collections;

namespace Crystal
{
    [System.Serializable]
    public class TweenPos : Tween
    {
        [SerializeField] private Vector3 FromRelPos;
        [SerializeField] private Vector3 ToRelPos;

        /// <summary>
        /// Captured once in Init; calling Init again after the element moved would shift both end
        /// points.
        /// </summary>
        private Vector3 EditorPos;
        private Vector3 FromPos;
        private Vector3 ToPos;

        public override void Init(RectTransform rectTfm, bool loop, int loopLimit = 0)
        {
            base.Init(rectTfm, loop, loopLimit);
            if (Enabled)
            {
                Style = TweenStyle.Pos;
                // anchoredPosition is a Vector2, so z is 0 here and dropped when written back;
                // editor (100, 50) with FromRelPos (-300, 0, 0) gives a start of (-200, 50).
                EditorPos = rectTfm.anchoredPosition;
                FromPos = EditorPos + FromRelPos;
                ToPos = EditorPos + ToRelPos;
            }
        }

        public override void SnapToFrom()
        {
            if (Enabled)
            {
                RectTfm.anchoredPosition = GetVector3(FromPos, ToPos, 0f);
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
                    LogDelay(RectTfm, RectTfm.anchoredPosition.ToString("F3"));
                }

                // Wait
                if (Delay > 0f)
                {
                    yield return new WaitForSeconds(Delay);
                }

                // Animate
                AudioWrap.Play(AudCat.Sfx, AudStart, OnStart);
                float elapsed = 0f;
                while (elapsed < Length || ContinueLooping(elapsed))
                {
                    RectTfm.anchoredPosition = GetVector3(FromPos, ToPos, elapsed);

                    if (LogWrap.DbgTween)
                    {
                        LogTween(RectTfm, elapsed, FromPos.ToString("F3"), ToPos.ToString("F3"), RectTfm.anchoredPosition.ToString("F3"));
                    }

                    yield return null;
                    elapsed += Time.deltaTime;
                    // A stop leaves the element wherever the last frame put it, with no end snap
                    // or end clip.
                    if (StopCommand) { StopCommand = false; yield break; }
                }

                // End
                RectTfm.anchoredPosition = GetVector3(FromPos, ToPos, Length);
                AudioWrap.Play(AudCat.Sfx, AudEnd, OnEnd);

                // Log
                if (LogWrap.DbgTween)
                {
                    LogTween(RectTfm, elapsed, FromPos.ToString("F3"), ToPos.ToString("F3"), RectTfm.anchoredPosition.ToString("F3"));
                }
            }
        }
    }
}
