/*
 * Logs Unity time and the fetched server time before the request, right after it and five seconds
 * later, storing the value passed to the callback in SVT.
 */
using UnityEngine;
using System.Collections;
using Crystal;
using System;

public class ServerTimeDemo : MonoBehaviour
{
    [SerializeField] private bool UseTcp;
    private DateTime SVT;

    IEnumerator Start ()
    {
        LogTimes ();

        if (UseTcp) { ServerTime.UseTcp = UseTcp; }
        ServerTime.Get (SetServerTime);

        // ServerTime.Get returns as soon as its thread starts, so this log normally still shows
        // SVT as the default, invalid time.
        LogTimes ();

        yield return new WaitForSeconds (5f);

        LogTimes ();
    }

    private void SetServerTime (DateTime svt)
    {
        SVT = svt;

        Debug.LogFormat ("ServerTime (UTC) = {0}, IsValid = {1}", SVT.ToString (), ServerTime.IsValid (SVT));
    }

    private void LogTimes ()
    {
        Debug.LogFormat ("Unity Time.time = {0}, ServerTime (UTC) = {1}, IsValid = {2}", Time.time, SVT.ToString (), ServerTime.IsValid (SVT));
    }

    private void OnApplicationQuit()
    {
        Debug.Log ("Shutting down all server time fetch threads");
        ServerTime.Shutdown ();
    }
}
