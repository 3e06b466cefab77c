/*
 * Fetches update info from the server at startup and saves it through DataManager. Start loads the
 * cached info first; with a network it posts the request, decodes and parses the reply, replaces
 * updateInfo and saves it, and without one it saves the cached info again. A static REQUEST_COUNT
 * and requester keep a second instance from starting while a request is pending.
 */
using UnityEngine;
using System.Collections;

public class CheckUpdate : MonoBehaviour
{
    public static CheckUpdate instance;
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static CheckUpdate requester;
    public UpdateInfo updateInfo;

    void Start()
    {
        if (REQUEST_COUNT > 0)
        {
            return;
        }
        // The cached value gives DoUpdate something to save when offline or when the request
        // fails.
        updateInfo = DataManager.getUpdateInfo();
        if (OSHelper.HasNetWork() == true) //检查更新
        {
            requester = this;
            StartCoroutine(Check());
        }
        else
        {
            DoUpdate();
        }
    }

    private IEnumerator Check()
    {
        REQUEST_COUNT++;
        WWW www = HttpHelper.WWWPost(
            URLs.GetUpdateUrl(),
            ProtocolParameter.Update());
        yield return www;
        if (StringHelper.IsBlank(www.error))
        {
            if (!StringHelper.IsBlank(www.text))
            {
                string updateinfoStr = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));
                // A reply replaces the cached info; on an error or a blank reply the cached info
                // stays but is not saved again.
                updateInfo = UpdateInfo.ParseJson(updateinfoStr);
                RaceDebug.Log("Check Update Response:\n" + updateInfo);
                DoUpdate();
            }
            else
            {
                RaceDebug.LogWarning("Update Response Is Null!");
            }
        }
        else
        {
            RaceDebug.LogWarning(string.Format("Check Update Error:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    public void DoUpdate()
    {
        // A null value means there is nothing to save.
        if (updateInfo == null)
        {
            return;
        }
        DataManager.setUpdateInfo(updateInfo, true);
    }

    private void QuitGame(GameObject go)
    {
        Application.Quit();
    }

    private void DownloadGame(GameObject go)
    {
        OSHelper.Download(updateInfo.Url, string.Empty);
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
