/*
 * Loads the task list and the achievement list from the same endpoint, told apart by the tag sent.
 * Start sends both requests together when no earlier request is pending and the network is
 * available. Both coroutines share the static REQUEST_COUNT, so it reaches 2 before Start returns
 * and returns to 0 only when both responses have been handled. OnDestroy clears it if the
 * requesting instance is destroyed first.
 */
using System.Collections;
using UnityEngine;

public class GetTaskList : MonoBehaviour {
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static GetTaskList requester;
    void Start() {
        if (REQUEST_COUNT > 0) {
            return;
        }

        if (OSHelper.HasNetWork()) {
            requester = this;
            StartCoroutine(Check());
            StartCoroutine(CheckAch());
        }
    }

    IEnumerator Check() {
        REQUEST_COUNT++;
        // Tag "0" selects the task list, which is passed to TaskDataManager.SetTaskList.
        WWW www = HttpHelper.WWWPost(URLs.GetTaskUrl(), ProtocolParameter.GetTask("0"));
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    // Parsing happens before logging, so invalid JSON is never written to the log.
                    var infos = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<TaskItem>>(json);
                    RaceDebug.Log("Get Task List Response:\n" + json);
                    TaskDataManager.SetTaskList(infos);
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(string.Format("Parse Task List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.Log("Task List Response Is Null!");
            }
        }else {
            RaceDebug.LogWarning(string.Format("Get Task List:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    IEnumerator CheckAch() {
        REQUEST_COUNT++;
        // Tag "1" is parsed into the same TaskItem type, but the result goes to
        // AchDataManager.SetAchList. A failure in one coroutine leaves the other's result
        // untouched.
        WWW www = HttpHelper.WWWPost(URLs.GetTaskUrl(), ProtocolParameter.GetTask("1"));
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    var infos = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<TaskItem>>(json);
                    RaceDebug.Log("Get Ach List Response:\n" + json);
                    AchDataManager.SetAchList(infos);
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(string.Format("Parse Ach List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.Log("Ach List Response Is Null!");
            }
        }else {
            RaceDebug.LogWarning(string.Format("Get Ach List:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    void OnDestroy() {
        // Destroyed mid-request (a scene change), its coroutines stop before they count down.
        if (requester == this) {
            REQUEST_COUNT = 0;
        }
    }
}
