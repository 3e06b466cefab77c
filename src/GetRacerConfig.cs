/*
 * Fetches the racer list and updates RacerDataManager. There is no static request counter, so each
 * instance's Start sends its own request when the network is available. ProcRacerData reads the
 * optional "isDel" flag and the optional "racers" array from the JSON.
 */
using System.Collections;
using RaceDll;
using UnityEngine;

public class GetRacerConfig : MonoBehaviour {
    void Start() {
        if (OSHelper.HasNetWork()) {
            StartCoroutine(GetRacerList());
        }
    }

    IEnumerator GetRacerList() {
        WWW www = HttpHelper.WWWPost(URLs.GetRacerUrl(), ProtocolParameter.GetRacer());
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    RaceDebug.Log("Get Racer List Response:\n" + json);

                    ProcRacerData(json);
                } catch (System.Exception e) {
                    // The log records both the message and the stack trace.
                    RaceDebug.LogWarning(string.Format("Parse Racer List Error:{0},{1}", e.Message, e.StackTrace));
                }
            } else {
                RaceDebug.LogWarning("Racer List Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Racer List:{0}", www.error));
        }
    }

    static void ProcRacerData(string json) {
        var jd = LitJson.JsonMapper.ToObject(json);

        bool isDel = false;
        if (JsonHelper.HasKey(jd, "isDel")) {
            isDel = (bool) jd["isDel"];
        }
        // Deleting is followed by SaveServerRacer here. This happens even when no "racers" list
        // follows.
        if (isDel) {
            RacerDataManager.DelServerRacer();
            RacerDataManager.SaveServerRacer();
        }

        if (!JsonHelper.HasKey(jd, "racers")) {
            return;
        }
        var list = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<RacerItem>>(jd["racers"].ToJson());
        // A missing or empty "racers" list returns before AddServerRacer, so the racer data is
        // left unchanged, apart from any deletion above.
        if (null == list || list.Count <= 0) {
            return;
        }

        RacerDataManager.AddServerRacer(list);
    }
}
