/*
 * Grabs a fixed number of camera frames at a fixed interval and encodes them into a GIF on a
 * background thread. Activate starts a coroutine that fills Textures through GetScreen. SaveToGif
 * waits for capture to end, copies pixels into GifFrames on the main thread, then hands them to a
 * worker thread. The worker updates Progress, FilePath and IsRendering, which the main thread
 * reads. The volatile StopThread flag lets Clear ask the worker to stop, then wait for IsRendering
 * to drop before destroying textures.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using GifEncoder = Moments.Encoder.GifEncoder;
using GifFrame = Moments.Encoder.GifFrame;

namespace Crystal {
    public class CaptureAnim : Capture, ICapture {
        [SerializeField]
        private int Count = 30;
        [SerializeField]
        private float FirstInterval = 0.2f;
        [SerializeField]
        private float Interval = 0.1f;
        [SerializeField, Range(1, 100)]
        private int Quality = 50;

        private int Idx;
        private GifEncoder Encoder;
        private Thread RenderThread;

        private volatile bool StopThread;

        public Texture2D[] Textures { get; private set; }
        public bool IsRendering { get; private set; }
        public float Progress { get; private set; }
        public string FilePath { get; private set; }
        public string FilePathNoExt { get { return GetSavePath(); } }

        /// <summary>
        /// Invalid inspector values are corrected here. For example, an Interval of 0 resets both
        /// intervals to 0.1, and a Count of -1 becomes 2.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            if (Interval <= 0 || FirstInterval <= 0) {
                FirstInterval = Interval = 0.1f;
                LogWrap.LogError("Capture interval cannot be <= 0, resetting to " + Interval);
            }

            if (Count <= 0) {
                Count = 2;
                LogWrap.LogError("Capture count cannot be <= 0, resetting to " + Count);
            }
        }

        void OnDestroy() {
            Deactivate();
        }

        public void Activate() {
            if (!this.IsCapturing) {
                Clear();
                Textures = new Texture2D[Count];
                Idx = 0;
                StartCoroutine(RunGrab());
            }
        }

        public void Deactivate() {
            IsCapturing = false;
            Clear();
        }

        /// <summary>
        /// The first frame is grabbed immediately, and later frames every Interval seconds.
        /// Deactivate sets IsCapturing false, which ends the loop at its next check. Idx records
        /// how many frames were actually taken.
        /// </summary>
        IEnumerator RunGrab() {
            IsCapturing = true;
            while (IsCapturing && Idx < Count) {
                Textures[Idx] = base.GetScreen();
                Idx++;
                yield return new WaitForSeconds(Interval);
            }
            IsCapturing = false;
        }

        public void Clear() {
            if (this.gameObject.activeSelf) {
                StartCoroutine(ClearCor());
            }
        }

        /// <summary>
        /// It can only wait for the worker through IsRendering, so it sets StopThread and yields
        /// until the worker clears that flag. Textures are destroyed only after that. StopThread is
        /// reset last so the next save starts clean.
        /// </summary>
        IEnumerator ClearCor() {
            if (IsRendering) StopThread = true;
            while (IsRendering) yield return null;

            if (Textures != null) {
                for (int i = 0; i < Textures.Length; i++) {
                    GameObject.Destroy(Textures[i]);
                }
                Textures = null;
            }

            Progress = 0f;
            FilePath = null;

            StopThread = false;
            RenderThread = null;
        }

        public float GetFirstInterval() { return FirstInterval; }

        public float GetInterval() { return Interval; }

        public void SaveToGif() {
            StartCoroutine(SaveToGifCor());
        }

        IEnumerator SaveToGifCor() {
            // A save is skipped while one is rendering, or once FilePath is set from an earlier
            // save, until Clear resets it.
            if (!IsRendering && string.IsNullOrEmpty(FilePath)) {
                IsRendering = true;

                while (IsCapturing) yield return null;

                string savePath = GetSavePath() + ".gif";
                // Only the frames captured are saved: none before Activate, fewer after an early stop.
                GifFrame[] frames = new GifFrame[Textures == null ? 0 : Idx];
                // Pixel data is copied here on the main thread, so the worker thread only touches
                // GifFrame arrays and never Unity textures.
                for (int i = 0; i < frames.Length; i++) {
                    frames[i] = new GifFrame() {
                        Width = Textures[i].width,
                        Height = Textures[i].height,
                        Data = Textures[i].GetPixels32()
                    };
                }

                // With no frames, or a stop already requested, IsRendering is dropped without
                // starting a thread.
                if (StopThread || frames.Length == 0) {
                    IsRendering = false;
                } else {
                    // The catch clears IsRendering so that ClearCor's wait loop can still finish
                    // if encoding throws.
                    RenderThread = new Thread(delegate () {
                        try { SaveToGifThr(savePath, frames); }
                        catch (Exception e) { IsRendering = false; LogWrap.LogError(e.ToString()); }
                    });
                    RenderThread.Start();
                }
            }
        }

        private void SaveToGifThr(string savePath, GifFrame[] frames) {
            Progress = 0f;
            long start = DateTime.UtcNow.Ticks;

            if (System.IO.File.Exists(savePath)) System.IO.File.Delete(savePath);
            Encoder = new GifEncoder(0, this.Quality);
            // The first frame's delay comes from FirstInterval and later frames use Interval. With
            // 0.2 and 0.1, the first frame shows for 200 ms and every frame from index 1 for 100
            // ms.
            Encoder.SetDelay(Mathf.RoundToInt(FirstInterval * 1000));
            Encoder.Start(savePath);

            int i = 0;
            LogWrap.LogFormat(LogCat.Crystal, "Beginning anim render at {0} with quality {1}", System.DateTime.Now, Quality);
            while (!StopThread && Textures != null && i < frames.Length) {
                if (i == 1)
                    Encoder.SetDelay(Mathf.RoundToInt(Interval * 1000));
                Encoder.AddFrame(frames[i]);

                // Progress is set before i advances, so with 30 frames it peaks at 29/30 ≈ 0.97 in
                // the loop and reaches 1 only after Finish.
                Progress = (float)i / frames.Length;
                i++;
            }
            Encoder.Finish();

            Progress = 1f;
            FilePath = savePath;
            // DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds.
            LogWrap.LogFormat(LogCat.Crystal, "Saved anim to {0}, encode time {1}s", FilePath, (DateTime.UtcNow.Ticks - start) / 10000000f);
            IsRendering = false;
        }

        /// <summary>
        /// Writes each texture as a separate numbered PNG, one per yield, so it spreads the work
        /// over frames when run as a coroutine. It reads Textures directly rather than copied
        /// frames.
        /// </summary>
        private System.Collections.IEnumerator SaveToPngsThr(string savePath) {
            Progress = 0f;
            long start = DateTime.UtcNow.Ticks;

            int i = 0;
            LogWrap.LogFormat(LogCat.Crystal, "Beginning anim render at {0} with quality {1}", System.DateTime.Now, Quality);
            while (!StopThread && Textures != null && i < Textures.Length) {
                SaveToPng(Textures[i], i);
                Progress = (float)i / Textures.Length;
                i++;
                yield return null;
            }
            Progress = 1f;
            FilePath = savePath;
            LogWrap.LogFormat(LogCat.Crystal, "Saved anim to {0}, encode time {1}s", FilePath, (DateTime.UtcNow.Ticks - start) / 10000000f);
            IsRendering = false;
        }

        /// <summary>
        /// Out-of-range values leave Quality unchanged; the 1–100 range matches the inspector's
        /// Range attribute.
        /// </summary>
        public void SetQuality(int quality) {
            if (quality >= 1 && quality <= 100)
                this.Quality = quality;
            else
                LogWrap.LogError("Capture animation quality must be between 1 and 100 inclusive");
        }
    }
}
