/*
 * Plays three phases of tweens on one UI element: in, loop and out, each with position, rotation,
 * scale, alpha and colour channels. Awake initialises all fifteen and snaps the element to its
 * start values. Start then chains every phase set to Automatic, waiting the longest TotalTime of
 * the phase before it, while Scripted phases wait for RunTweenIns, RunTweenLoops or RunTweenOuts.
 * During the in phase the CanvasGroup is made non-interactable and, with InBlock, a blocker panel
 * covers each canvas. The out phase stops the loops, locks input again and fires OutEvent when its
 * longest tween ends.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace Crystal
{
    [RequireComponent(typeof(CanvasGroup))]
    public class TweenCollection : MonoBehaviour
    {
        [SerializeField] private TweenInit InInit;
        [SerializeField] private bool InBlock;
        [SerializeField] private TweenPos InPos;
        [SerializeField] private TweenRot InRot;
        [SerializeField] private TweenScale InScale;
        [SerializeField] private TweenAlpha InAlpha;
        [SerializeField] private TweenColor InColor;
        [SerializeField] private TweenInit LoopInit;
        [SerializeField] private int LoopLimit;
        [SerializeField] private TweenPos LoopPos;
        [SerializeField] private TweenRot LoopRot;
        [SerializeField] private TweenScale LoopScale;
        [SerializeField] private TweenAlpha LoopAlpha;
        [SerializeField] private TweenColor LoopColor;
        /// <summary>
        /// Defaults to Scripted, so the element stays until RunTweenOuts is called unless the field
        /// is changed.
        /// </summary>
        [SerializeField] private TweenInit OutInit = TweenInit.Scripted;
        [SerializeField] private TweenPos OutPos;
        [SerializeField] private TweenRot OutRot;
        [SerializeField] private TweenScale OutScale;
        [SerializeField] private TweenAlpha OutAlpha;
        [SerializeField] private TweenColor OutColor;
        public UnityEvent OutEvent;

        private RectTransform RectTfm;
        private CanvasGroup CanvasGrp;
        private string RscBlocker = "PnlBlocker";
        /// <summary>
        /// Starts empty so OnDisable has nothing to destroy when no in block ran.
        /// </summary>
        private GameObject[] Blockers = new GameObject[0];

        private void Awake()
        {
            RectTfm = GetComponent<RectTransform>();
            CanvasGrp = GetComponent<CanvasGroup>();

            // Reads only the serialized enabled flags, so it can run before the tweens are
            // initialised; input stays locked until InLockRun restores it.
            InLockInit();

            // Every Init runs before any snap because TweenPos and TweenRot record the current
            // position and rotation as their base; snapping first would shift the base of later
            // tweens.
            InPos.Init(RectTfm, false);
            InRot.Init(RectTfm, false);
            InScale.Init(RectTfm, false);
            InAlpha.Init(RectTfm, false);
            InColor.Init(RectTfm, false);

            // All loop tweens share one LoopLimit, where zero or less loops forever.
            LoopPos.Init(RectTfm, true, LoopLimit);
            LoopRot.Init(RectTfm, true, LoopLimit);
            LoopScale.Init(RectTfm, true, LoopLimit);
            LoopAlpha.Init(RectTfm, true, LoopLimit);
            LoopColor.Init(RectTfm, true, LoopLimit);

            OutPos.Init(RectTfm, false);
            OutRot.Init(RectTfm, false);
            OutScale.Init(RectTfm, false);
            OutAlpha.Init(RectTfm, false);
            OutColor.Init(RectTfm, false);

            InPos.SnapToFrom();
            InRot.SnapToFrom();
            InScale.SnapToFrom();
            InAlpha.SnapToFrom();
            InColor.SnapToFrom();
            // A channel without an in tween starts at its loop tween's start value instead, so the
            // loop does not jump on its first frame.
            if (!InPos.IsEnabled) { LoopPos.SnapToFrom(); }
            if (!InRot.IsEnabled) { LoopRot.SnapToFrom(); }
            if (!InScale.IsEnabled) { LoopScale.SnapToFrom(); }
            if (!InAlpha.IsEnabled) { LoopAlpha.SnapToFrom(); }
            if (!InColor.IsEnabled) { LoopColor.SnapToFrom(); }
        }

        private void OnDisable()
        {
            // The in tweens stop with the element, so blockers still up are released here.
            foreach (GameObject blocker in Blockers) { Destroy(blocker); }
        }

        public void Deactivate()
        {
            Destroy(gameObject);
        }

        private IEnumerator Start()
        {
            if (InInit == TweenInit.Automatic) { RunTweenIns(); }
            if (LoopInit == TweenInit.Automatic)
            {
                // With an in phase 1.5 seconds long, the loops begin 1.5 seconds after Start.
                if (InInit == TweenInit.Automatic) { yield return new WaitForSeconds(GetMaxInTime()); }
                RunTweenLoops();
            }
            if (OutInit == TweenInit.Automatic)
            {
                // Measured from when the loops began; after a loop with no limit this wait is
                // float.MaxValue, so the out phase must then be started by script.
                if (LoopInit == TweenInit.Automatic) { yield return new WaitForSeconds(GetMaxLoopTime()); }
                else if (InInit == TweenInit.Automatic) { yield return new WaitForSeconds(GetMaxInTime()); }
                RunTweenOuts();
            }
        }

        public void RunTweenIns()
        {
            StartCoroutine(InPos.Run());
            StartCoroutine(InRot.Run());
            StartCoroutine(InScale.Run());
            StartCoroutine(InAlpha.Run());
            StartCoroutine(InColor.Run());
            StartCoroutine(InLockRun());
            StartCoroutine(InBlockRun());
        }

        public void RunTweenLoops()
        {
            StartCoroutine(LoopPos.Run());
            StartCoroutine(LoopRot.Run());
            StartCoroutine(LoopScale.Run());
            StartCoroutine(LoopAlpha.Run());
            StartCoroutine(LoopColor.Run());
        }

        public void RunTweenOuts()
        {
            // Stopping the loops before the out tweens start matters: each loop coroutine sees its
            // stop flag on its next frame and breaks without writing, so it cannot overwrite the
            // values the out tweens set.
            StartCoroutine(OutLockRun());
            StopTweenLoops();
            StartCoroutine(OutPos.Run());
            StartCoroutine(OutRot.Run());
            StartCoroutine(OutScale.Run());
            StartCoroutine(OutAlpha.Run());
            StartCoroutine(OutColor.Run());
            StartCoroutine(OutEventRun());
        }

        private IEnumerator OutEventRun()
        {
            // Waits the longest TotalTime of the five out tweens, counting disabled ones too.
            yield return new WaitForSeconds(GetMaxOutTime());
            OutEvent.Invoke();
        }

        private void InLockInit()
        {
            if (InEnabled)
            {
                CanvasGrp.interactable = false;
            }
        }

        private IEnumerator InLockRun()
        {
            if (InEnabled)
            {
                yield return new WaitForSeconds(GetMaxInTime());
                CanvasGrp.interactable = true;
            }
        }

        private IEnumerator OutLockRun()
        {
            if (OutEnabled)
            {
                // Input is off for the whole out phase and comes back once the longest out tween
                // ends.
                CanvasGrp.interactable = false;
                yield return new WaitForSeconds(GetMaxOutTime());
                CanvasGrp.interactable = true;
            }
        }

        private IEnumerator InBlockRun()
        {
            if (InEnabled && InBlock)
            {
                // One blocker per canvas found in the scene; they are kept in Blockers so
                // OnDisable can remove any still up if the element is disabled early.
                Canvas[] canvases = FindObjectsOfType<Canvas>();
                Blockers = new GameObject[canvases.Length];
                for (int i = 0; i < canvases.Length; i++)
                {
                    Blockers[i] = SpawnBlocker(canvases[i]);
                }

                yield return new WaitForSeconds(GetMaxInTime());

                for (int i = 0; i < Blockers.Length; i++)
                {
                    Destroy(Blockers[i]);
                }
            }
        }

        private GameObject SpawnBlocker(Canvas canvas)
        {
            // SetParent with false keeps the blocker's local layout inside the canvas.
            GameObject go = Instantiate(Util.LoadResourceGO(RscBlocker));
            go.transform.SetParent(canvas.transform, false);
            return go;
        }

        public void StopTweenLoops()
        {
            LoopPos.Stop();
            LoopRot.Stop();
            LoopScale.Stop();
            LoopAlpha.Stop();
            LoopColor.Stop();
        }

        public float GetMaxInTime()
        {
            // TotalTime ignores IsEnabled, so a disabled tween's Delay and Length still count
            // toward this maximum.
            return Mathf.Max(InPos.TotalTime, InRot.TotalTime, InScale.TotalTime, InAlpha.TotalTime, InColor.TotalTime);
        }

        public float GetMaxLoopTime()
        {
            return Mathf.Max(LoopPos.TotalTime, LoopRot.TotalTime, LoopScale.TotalTime, LoopAlpha.TotalTime, LoopColor.TotalTime);
        }

        public float GetMaxOutTime()
        {
            return Mathf.Max(OutPos.TotalTime, OutRot.TotalTime, OutScale.TotalTime, OutAlpha.TotalTime, OutColor.TotalTime);
        }

        /// <summary>
        /// Fifteen flags ordered in, loop, out, each as position, rotation, scale, alpha, colour.
        /// </summary>
        public bool[] GetEnabledFlags()
        {
            return new bool[]
            {
                InPos.IsEnabled, InRot.IsEnabled, InScale.IsEnabled, InAlpha.IsEnabled, InColor.IsEnabled,
                LoopPos.IsEnabled, LoopRot.IsEnabled, LoopScale.IsEnabled, LoopAlpha.IsEnabled, LoopColor.IsEnabled,
                OutPos.IsEnabled, OutRot.IsEnabled, OutScale.IsEnabled, OutAlpha.IsEnabled, OutColor.IsEnabled,
            };
        }

        private bool InEnabled { get { return InPos.IsEnabled || InRot.IsEnabled || InScale.IsEnabled || InAlpha.IsEnabled || InColor.IsEnabled; } }
        private bool LoopEnabled { get { return LoopPos.IsEnabled || LoopRot.IsEnabled || LoopScale.IsEnabled || LoopAlpha.IsEnabled || LoopColor.IsEnabled; } }
        private bool OutEnabled { get { return OutPos.IsEnabled || OutRot.IsEnabled || OutScale.IsEnabled || OutAlpha.IsEnabled || OutColor.IsEnabled; } }
    }
}
