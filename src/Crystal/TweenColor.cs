using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Crystal
{
    /// <summary>
    /// Blends every Graphic under the target through Colors over Length, from the first colour to
    /// the last; a loop cycles back to the first.
    /// </summary>
    [System.Serializable]
    public class TweenColor : Tween
    {
        [SerializeField] private Color32[] Colors;

        private Graphic[] Gfx;
        private bool Valid = false;

        public override void Init(RectTransform rectTfm, bool loop, int loopLimit = 0)
        {
            base.Init(rectTfm, loop, loopLimit);
            if (Enabled)
            {
                Style = TweenStyle.Color;
                // Graphics are gathered once, at Init. Inactive children and children added later
                // are not tinted.
                Gfx = RectTfm.GetComponentsInChildren<Graphic>();

                // Needs at least two colours and Length above zero because Run divides by Length
                // and by Length / Colors.Length.
                if (Gfx.Length > 0 && Colors.Length >= 2 && Length > 0)
                {
                    Valid = true;
                }
                else
                {
                    LogWrap.LogError("Invalid settings on TweenColor - requires a Graphic component, at least 2 colors, and a tween length > 0");
                }
            }
        }

        public override void SnapToFrom()
        {
            if (Enabled && Valid)
            {
                foreach (Graphic gfx in Gfx)
                {
                    gfx.color = Colors[0];
                }
            }
        }

        public override IEnumerator Run()
        {
            if (Enabled && Valid)
            {
                StopCommand = false;

                // Log
                if (LogWrap.DbgTween)
                {
                    LogDelay(RectTfm, Gfx[0].color.ToString());
                }

                // Wait
                if (Delay > 0f)
                {
                    yield return new WaitForSeconds(Delay);
                }

                // Animate
                AudioWrap.Play(AudCat.Sfx, AudStart, OnStart);
                float elapsed = 0f;
                int currId = 0;
                int nextId = 0;
                // A single run blends from the first colour to the last, where it ends; a loop
                // also blends the last colour back into the first.
                int blends = Loop ? Colors.Length : Colors.Length - 1;
                while (elapsed < Length || ContinueLooping(elapsed))
                {
                    // Length 2 with 4 colours looping gives each blend 0.5s. Elapsed 1.3 gives
                    // currId 2, blended 0.6 toward colour 3.
                    currId = (int)((elapsed % Length) / Length * blends);
                    // NextId wraps, so in a loop the last colour blends back into the first.
                    nextId = NextId(currId);
                    Color32 newCol = Color32.Lerp(Colors[currId], Colors[nextId], (elapsed % (Length / blends)) / (Length / blends));
                    foreach (Graphic gfx in Gfx)
                    {
                        // Skips graphics destroyed since Init, which Unity compares as null.
                        if (gfx != null)
                        {
                            gfx.color = newCol;
                        }
                    }

                    if (LogWrap.DbgTween)
                    {
                        LogTween(RectTfm, elapsed, currId.ToString(), nextId.ToString(), newCol.ToString());
                    }

                    yield return null;
                    elapsed += Time.deltaTime;
                    // A stop leaves the current blend and skips the end colour and the end sound.
                    if (StopCommand) { StopCommand = false; yield break; }
                }

                // End
                Color32 endCol = Colors[Colors.Length - 1];
                foreach (Graphic gfx in Gfx)
                {
                    if (gfx != null)
                    {
                        gfx.color = endCol;
                    }
                }
                AudioWrap.Play(AudCat.Sfx, AudEnd, OnEnd);

                // Log
                if (LogWrap.DbgTween)
                {
                    LogTween(RectTfm, elapsed, currId.ToString(), nextId.ToString(), endCol.ToString());
                }
            }
        }

        private int NextId(int currId)
        {
            return currId == (Colors.Length - 1) ? 0 : currId + 1;
        }
    }
}
