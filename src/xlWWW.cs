/*
 * Coroutine GET and POST helpers that switch URLs to its backup host after repeated failures. A
 * first error moves ConnectError from 0 to 1; a second consecutive error sets URLs.isBak and
 * resets ConnectError to 0. Any success clears both. The current request keeps the URL it was
 * built with; only later GetUrl calls change.
 */
using UnityEngine;
using System.Collections;

public class xlWWW
{
    public delegate void ProcessDelegate(WWW w);

    /// <summary>
    /// Shared static count of consecutive failed requests across all callers.
    /// </summary>
    public static int ConnectError = 0;

    public static void CheckError() {
        if (ConnectError >= 1) {
            URLs.isBak = true;
            ConnectError = 0;
        } else {
            ConnectError++;
        }
    }

    public static IEnumerator AsyncGet(string url, ProcessDelegate callBack)
    {
        WWW www = HttpHelper.WWWGet(url);
        yield return www;
        if (!StringHelper.IsBlank(www.error))
        {
            CheckError();
            RaceDebug.LogError("Request Error:\n" + www.error);
        } else {
            ConnectError = 0;
            URLs.isBak = false;
        }
        if (callBack != null)
        {
            callBack(www);
        }
    }

    public static IEnumerator AsyncPost(string url, string post, ProcessDelegate callBack)
    {
        WWW www = HttpHelper.WWWPost(url, post);
        yield return www;
        if (!StringHelper.IsBlank(www.error))
        {
            CheckError();
            RaceDebug.LogError("Request Error:\n" + www.error);
        } else {
            ConnectError = 0;
            URLs.isBak = false;
        }
        if (callBack != null)
        {
            callBack(www);
        }
    }
}
