using Crystal;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shares a captured knockout animation. Awake takes the CaptureAnim from the tagged camera and
/// shows its first frame. Start waits for the incoming tweens, then loops the frames as a preview
/// and either waits for capture and GIF rendering to finish or goes straight to the share state. On
/// Android the GIF file goes directly to native share. Elsewhere it is first uploaded to Giphy, or
/// an existing link is reused, and the link is shared. Closing stops both the preview loop and the
/// upload.
/// </summary>
public class ShareMenu : BackMenu
{
    /// <summary>
    /// Rebuilt on every read, so it follows the current language, with fixed tags appended.
    /// </summary>
    private string ShareMsg
    {
        get
        {
            return Loc.Get("Oops") + " #oopstacles @ixberexgames";
        }
    }

    [SerializeField]
    private RawImage CapPreview;
    [SerializeField]
    private TweenCollection TweenCol;
    [SerializeField]
    private Slider SldRender;
    [SerializeField]
    private Slider SldUpload;
    [SerializeField]
    private Text TxtWait;
    [SerializeField]
    private Button BtnShare;
    [SerializeField]
    private TweenCollection TwnShare;
    [SerializeField]
    private TweenCollection TwnUpload;
    [SerializeField]
    private TweenCollection TwnGiphy;
    private CaptureAnim CapAnim;
    /// <summary>
    /// Set only by ClkClose. It ends the preview loop and makes further close calls do nothing.
    /// </summary>
    private bool IsTweeningOut;
    private const string ShareSubj = "Oopstacles";
    private const string ShareTags = "oopstacles,ixberex";
    private const string WebLink = "http://www.game-site.example/";

    protected override void Awake()
    {
        base.Awake();
        CapAnim = GameObject.FindWithTag("KnockoutCamera").GetComponent<CaptureAnim>();
        CapPreview.color = Color.white;
        // Requires at least one captured frame. An empty Textures array throws here.
        CapPreview.texture = CapAnim.Textures[0];
    }

    public void Deactivate()
    {
        Destroy(gameObject);
    }

    private IEnumerator Start()
    {
        // Holds off until the longest incoming tween has finished.
        yield return new WaitForSeconds(TweenCol.GetMaxInTime());

        StartCoroutine(AnimatePreview());

        // Progress below 1 means capture or rendering is still under way.
        if (CapAnim.Progress < 1.0f)
        {
            StartCoroutine(WaitToShare());
        }
        else
        {
            ReadyToShare();
        }
    }

    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused && Giphy.IsUploading)
        {
            ClkClose();
        }
    }

    private IEnumerator AnimatePreview()
    {
        int i = 0;

        // Loops until close. The index wraps at the frame count, and frame 0 holds for the first
        // interval while the others use the regular one. With 3 frames the order is 0, 1, 2, 0,
        // and so on.
        while (!IsTweeningOut)
        {
            if (i >= CapAnim.Textures.Length)
            {
                i = 0;
            }

            CapPreview.texture = CapAnim.Textures[i];

            if (i == 0)
            {
                yield return new WaitForSeconds(CapAnim.GetFirstInterval());
            }
            else
            {
                yield return new WaitForSeconds(CapAnim.GetInterval());
            }

            ++i;
        }
    }

    private IEnumerator WaitToShare()
    {
        while (CapAnim.IsCapturing)
        {
            yield return null;
        }

        // The GIF is rendered only after capture has stopped. Rendering is then polled each frame.
        CapAnim.SaveToGif();

        while (CapAnim.IsRendering)
        {
            yield return null;
            // Eases the bar toward the true progress. At 60 fps the factor is 2/60, about 0.033,
            // so each frame closes about 3% of the remaining gap.
            SldRender.value = Mathf.Lerp(SldRender.value, CapAnim.Progress, Time.deltaTime * 2.0f);
        }

        ReadyToShare();
    }

    private void ReadyToShare()
    {
        // Snaps to full, since the easing never quite reaches the target.
        SldRender.value = 1.0f;
        TxtWait.gameObject.SetActive(false);
        TwnShare.RunTweenIns();
    }

    public void ClkClose()
    {
        if (!IsTweeningOut)
        {
            IsTweeningOut = true;
            // Running the out-tweens and stopping the upload happen once only, guarded by the
            // flag.
            TweenCol.RunTweenOuts();
            Giphy.Stop();
        }
    }

    public void ClkShare()
    {
        if (Application.platform == RuntimePlatform.Android)
        { 
            NativeShare.Share(ShareMsg, CapAnim.FilePath, "image/gif", WebLink, ShareSubj);
            EventManager.FireShareSocial();
        }
        else
        {
            StartCoroutine(WaitForUpload());
        }
    }

    private IEnumerator WaitForUpload()
    {
        // An empty link means no upload has happened yet. Otherwise the earlier link is shared
        // without uploading again.
        if (string.IsNullOrEmpty(Giphy.Link))
        {
            StartCoroutine(Giphy.Upload(CapAnim.FilePath, "image/gif", ShareTags, UploadComplete));
            // Share is locked while the upload runs, so a second upload cannot start until it
            // ends.
            BtnShare.interactable = false;
            TwnUpload.RunTweenIns();
            TwnGiphy.RunTweenIns();

            while (Giphy.IsUploading)
            {
                yield return null;
                SldUpload.value = Mathf.Lerp(SldUpload.value, Giphy.Progress, Time.deltaTime * 2.0f);
            }

            // Snaps the bar to the final upload progress once uploading stops.
            SldUpload.value = Giphy.Progress;
            TwnUpload.RunTweenOuts();
            BtnShare.interactable = true;
        }
        else
        {
            UploadComplete(Giphy.Link);
        }
    }

    private void UploadComplete(string linkPage)
    {
        // The link page is shared with no file and no MIME type.
        NativeShare.Share(ShareMsg, null, null, linkPage, ShareSubj);
        EventManager.FireShareSocial();
    }

    public static bool IsAvailable()
    {
        // A coin flip that ignores all state: about half of all calls return true.
        return Random.Range(0.0f, 1.0f) <= 0.5f;
    }
}
