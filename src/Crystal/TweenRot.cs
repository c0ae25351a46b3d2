/*
 * Rotates the target between two Euler offsets from its rotation at Init, interpolating each angle
 * on its own before building a Quaternion.
 */
using UnityEngine;
using System.Collections;

namespace Crystal
{
    [System.Serializable]
    public class TweenRot : Tween
    {
        [SerializeField] private Vector3 FromRelRot;
        [SerializeField] private Vector3 ToRelRot;

        private Vector3 EditorRot;
        private Vector3 FromRot;
        private Vector3 ToRot;

        public override void Init(RectTransform rectTfm, bool loop, int loopLimit = 0)
        {
            base.Init(rectTfm, loop, loopLimit);
            if (Enabled)
            {
                Style = TweenStyle.Rot;
                // Read through eulerAngles, which reports 0 to 360, so a rotation set as -30 is
                // stored as 330 and the offsets add to that.
                EditorRot = rectTfm.localRotation.eulerAngles;
                FromRot = EditorRot + FromRelRot;
                ToRot = EditorRot + ToRelRot;
            }
        }

        public override void SnapToFrom()
        {
            if (Enabled)
            {
                RectTfm.localRotation = Quaternion.Euler(GetVector3(FromRot, ToRot, 0f));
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
                    LogDelay(RectTfm, RectTfm.localRotation.eulerAngles.ToString("F3"));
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
                    // Angles blend linearly, so 0 to 270 turns through 90 and 180 instead of
                    // taking the shorter turn of -90.
                    RectTfm.localRotation = Quaternion.Euler(GetVector3(FromRot, ToRot, elapsed));

                    if (LogWrap.DbgTween)
                    {
                        LogTween(RectTfm, elapsed, FromRot.ToString("F3"), ToRot.ToString("F3"), RectTfm.localRotation.eulerAngles.ToString("F3"));
                    }

                    yield return null;
                    elapsed += Time.deltaTime;
                    // A stop skips the end snap, the start-clip stop and the end clip below.
                    if (StopCommand) { StopCommand = false; yield break; }
                }

                // End
                RectTfm.localRotation = Quaternion.Euler(GetVector3(FromRot, ToRot, Length));
                // The start clip is stopped before the end clip plays, so a long start clip does
                // not overlap it.
                AudioWrap.Stop(AudStart);
                AudioWrap.Play(AudCat.Sfx, AudEnd, OnEnd);

                // Log
                if (LogWrap.DbgTween)
                {
                    LogTween(RectTfm, elapsed, FromRot.ToString("F3"), ToRot.ToString("F3"), RectTfm.localRotation.eulerAngles.ToString("F3"));
                }
            }
        }
    }
}
