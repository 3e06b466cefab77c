/*
 * Fetches the mail list from the server and passes it to MailDataManager.SetMailList. Start is
 * guarded by a static REQUEST_COUNT and a network check. The coroutine posts, waits, and turns the
 * response into JSON through StringHelper.SwapChar and StringCrypto.getValue.
 */
using System.Collections;
using UnityEngine;

public class GetMailList : MonoBehaviour {
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static GetMailList requester;

    void Start() {
        if (REQUEST_COUNT > 0) {
            return;
        }

        if (OSHelper.HasNetWork()) {
            requester = this;
            StartCoroutine(Check());
        }
    }

    IEnumerator Check() {
        REQUEST_COUNT++;

        WWW www = HttpHelper.WWWPost(URLs.GetMailUrl(), ProtocolParameter.GetMail());
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    // The list is parsed before the JSON is logged, so a parse failure skips the
                    // log line and SetMailList, and only the exception message is recorded.
                    var infos = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<MailItem>>(json);
                    RaceDebug.Log("Get Mail List Response:\n" + json);
                    MailDataManager.SetMailList(infos);
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(string.Format("Parse Mail List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.LogWarning("Mail List Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Mail List Error:{0}", www.error));
        }

        // The count drops on every path, including error responses and blank responses.
        REQUEST_COUNT--;
    }

    void OnDestroy() {
        // Destroyed mid-request (a scene change), its coroutines stop before they count down.
        if (requester == this) {
            REQUEST_COUNT = 0;
        }
    }
}
