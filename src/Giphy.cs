using System.Collections;
using System.IO;
using UnityEngine;
using Crystal;
using SimpleJSON;

/// <summary>
/// Static uploader for captured GIFs. Only one upload runs at a time; state is shared across
/// callers.
/// </summary>
public static class Giphy
{
    // Uploads interrupted
    private static bool Interrupt;

    // Giphy API Keys
    private const string KeyPublic = "YOUR_GIPHY_PUBLIC_KEY";
    private const string KeyPrivate = "YOUR_GIPHY_PRIVATE_KEY";

    // Vars
    public static bool IsUploading { get; private set; }
    public static float Progress { get; private set; }
    public static string Link { get; private set; }

    public static void Init()
    {
        EventManager.OnRestart += OnRestart;
    }

    // Restart
    private static void OnRestart()
    {
        Link = null;
    }

    /// <summary>
    /// Uploads an image (in the form of a GIF) to Giphy and gets back a
    /// share URL to that gif - useful for a more detailed share than just
    /// text alone. Giphy also provides features to share gifs.
    /// Only one upload can take place at a time.
    /// </summary>
    /// <param name="imagePath">Path to image to upload</param>
    /// <param name="mime">Mime of image (this is optional)</param>
    /// <param name="tags">Tags (keywords separated by commas) to associate with the gif</param>
    /// <param name="onComplete">Callback for when upload is complete (will
    /// only be called if upload succeeds - otherwise, nothing will happen)</param>
    public static IEnumerator Upload(string imagePath, string mime, string tags, System.Action<string> onComplete)
    {
        // A call made during an active upload ends immediately without uploading or calling back.
        if (!IsUploading)
        {
            IsUploading = true;
            Progress = 0f;

            if (File.Exists(imagePath))
            {
                var form = new WWWForm();

                form.AddField("api_key", KeyPrivate);
                form.AddField("username", "exampleuser");
                form.AddField("tags", tags);
                form.AddBinaryData("file", File.ReadAllBytes(imagePath), "OopsImg.gif", mime);

                var www = new WWW("https://upload.giphy.com/v1/gifs", form);
                LogWrap.LogFormat(LogCat.Game, "Uploading {0} to {1} with tags={2}", imagePath, www.url, tags);
                // Stop sets a flag checked here; the loop exits and the request is disposed below.
                while (!Interrupt && !www.isDone)
                {
                    yield return null;
                    // Weighted so the upload counts for 90% and the response for 10%, reaching 1
                    // only on success.
                    Progress = (www.uploadProgress * 0.9f) + (www.progress * 0.1f);
                }

                if (!Interrupt && ContainsResponse(www))
                {
                    Progress = 1f;
                    
                    var json = JSON.Parse(www.text);
                    // If the response lacks data, nothing is linked and onComplete is not called,
                    // with no error shown.
                    if (json != null && json["data"] != null)
                    {
                        string id = (string)json["data"]["id"];

                        // Get to the URL from the response
                        Link = "https://giphy.com/gifs/" + id;

                        LogWrap.LogFormat(LogCat.Game, "Success: Link = {0}. JSON: {1}", Link, www.text.Trim());

                        onComplete(Link);
                    }
                }
                www.Dispose();
            }

            // A missing file also falls through here silently, with no callback.
            if (Interrupt)
            {
                LogWrap.Log(LogCat.Game, "Giphy upload was stopped at progress " + Progress);
            }

            // Both flags are cleared on every exit path so the next Upload can proceed.
            Interrupt = false;
            IsUploading = false;
        }
    }

    // Interrupt an active upload
    public static void Stop()
    {
        if (IsUploading)
        {
            Interrupt = true;
        }
    }

    // Check if the WWW object has a valid response
    private static bool ContainsResponse(WWW www)
    {
        bool containsResponse = false;

        if (www.error != null)
        {
            LogWrap.LogErrorFormat("WWW error response from {0}: {1}", www.url, www.error);
        }
        else if (string.IsNullOrEmpty(www.text))
        {
            LogWrap.LogErrorFormat("Empty response from {0}", www.url);
        }
        else
        {
            containsResponse = true;
        }

        if (!containsResponse)
        {
            // Any failed response also raises a modal error for the player.
            EventManager.FireModalMsg(new ModalMsgEventArgs(true, "Err", "ErrOcc", ModalMsgId.None));
        }

        return containsResponse;
    }
}
