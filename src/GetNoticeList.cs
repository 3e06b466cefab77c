/*
 * Fetches notice lists from the server when the component starts, unless an earlier batch is still
 * running. Start launches three coroutines that POST to the same notice URL with the parameters
 * "0", "1" and "2". Each coroutine decodes the reply and parses it as a list of NoticeItem. The
 * first two merge their lists into NoticeDataManager's main list, and the third replaces the
 * separate queue that GetItem reads. The static REQUEST_COUNT goes up as each coroutine begins and
 * down when it ends, so another instance that starts while any request is in flight does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GetNoticeList : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances: the number of notice requests still running.
    /// </summary>
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static GetNoticeList requester;

    void Start()
    {
        // Requests from an earlier batch are still pending (for example, the count is 2 after one
        // of three replies), so no new batch starts.
        if (REQUEST_COUNT > 0) {
            return;
        }

        if(OSHelper.HasNetWork())
        {
            requester = this;
            // StartCoroutine runs each coroutine up to its first yield at once, so REQUEST_COUNT
            // already reads 3 when Start returns.
            StartCoroutine(Check());
            StartCoroutine(Check1());
            StartCoroutine(Check2());
        }
    }

    IEnumerator Check()
    {
        REQUEST_COUNT++;
        WWW www = HttpHelper.WWWPost(URLs.GetNoticeUrl(), ProtocolParameter.GetNotice("0"));
        yield return www;
        if (StringHelper.IsBlank(www.error))
        {
            if (!StringHelper.IsBlank(www.text))
            {
                try
                {
                    // The body goes through SwapChar and StringCrypto.getValue before it is JSON;
                    // any failure in decoding or parsing is caught and logged, and the stored
                    // lists stay as they were.
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));
                    List<NoticeItem> list = JsonMapper.ToObject<List<NoticeItem>>(json);

                    RaceDebug.Log("Get Notice List Response:\n" + json);
                    // Puts the parsed items in front of NoticeDataManager.noticeList.
                    NoticeDataManager.SetNoticeList(list);
                }
                catch (System.Exception e)
                {
                    RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
                }

            }
            else
            {
                RaceDebug.Log("Notice List Response Is Null!");
            }
        }
        else
        {
            RaceDebug.LogWarning(string.Format("Get Notice List:{0}", www.error));
        }
        // Reached on every path after the yield, including network errors and blank replies,
        // because the try covers only the decoding.
        REQUEST_COUNT--;
    }

    IEnumerator Check1()
    {
        REQUEST_COUNT++;
        WWW www = HttpHelper.WWWPost(URLs.GetNoticeUrl(), ProtocolParameter.GetNotice("1") );
        yield return www;
        if (StringHelper.IsBlank(www.error))
        {
            if (!StringHelper.IsBlank(www.text))
            {
                try
                {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));
                    List<NoticeItem> list = JsonMapper.ToObject<List<NoticeItem>>(json);

                    RaceDebug.Log("Get Notice List 1 Response:\n" + json);
                    NoticeDataManager.SetNoticeList(list);
                }
                catch (System.Exception e)
                {
                    RaceDebug.LogWarning(string.Format("Parse Notice List 1 Error:{0}", e.Message));
                }

            }
            else
            {
                RaceDebug.Log("Notice List 1 Response Is Null!");
            }
        }
        else
        {
            RaceDebug.LogWarning(string.Format("Notice List 1:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    IEnumerator Check2()
    {
        REQUEST_COUNT++;
        WWW www = HttpHelper.WWWPost(URLs.GetNoticeUrl(), ProtocolParameter.GetNotice("2"));
        yield return www;
        if (StringHelper.IsBlank(www.error))
        {
            if (!StringHelper.IsBlank(www.text))
            {
                try
                {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));
                    List<NoticeItem> list = JsonMapper.ToObject<List<NoticeItem>>(json);
                    
                    RaceDebug.Log("Get Notice List 2 Response:\n" + json);
                    // Reply "2" replaces the queue that NoticeDataManager.GetItem takes from,
                    // instead of merging into the main list.
                    NoticeDataManager.SetNoticeListT(list);
                }
                catch (System.Exception e)
                {
                    RaceDebug.LogWarning(string.Format("Parse Notice List 2 Error:{0}", e.Message));
                }
            }
            else
            {
                RaceDebug.Log("Notice List 2 Response Is Null!");
            }
        }
        else
        {
            RaceDebug.LogWarning(string.Format("Get Notice List 2:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    void OnDestroy()
    {
        // Destroyed mid-request (a scene change), its coroutines stop before they count down.
        if (requester == this)
        {
            REQUEST_COUNT = 0;
        }
    }
}
