/*
 * Fetches the car list from the server and merges it into CarDataManager. Start launches
 * GetCarList only when no request is pending and OSHelper.HasNetWork reports a network. The
 * coroutine posts, waits, turns the response text into a JSON string through StringHelper.SwapChar
 * and StringCrypto.getValue, and passes it to ProcCarData. REQUEST_COUNT and requester are static,
 * so every instance shares them.
 */
using System.Collections;
using RaceDll;
using UnityEngine;

public class GetCarConfig : MonoBehaviour {
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static GetCarConfig requester;

    void Start() {
        // A second instance starting while this one's request is pending sends nothing.
        if (REQUEST_COUNT > 0) {
            return;
        }

        if (OSHelper.HasNetWork()) {
            requester = this;
            StartCoroutine(GetCarList());
        }
    }

    IEnumerator GetCarList() {
        // StartCoroutine runs this body up to the first yield right away, so the count is already
        // 1 by the time Start returns.
        REQUEST_COUNT++;

        WWW www = HttpHelper.WWWPost(URLs.GetCarUrl(), ProtocolParameter.GetCar());
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    RaceDebug.Log("Get Car List Response:\n" + json);

                    ProcCarData(json);
                } catch (System.Exception e) {
                    // Exceptions from ProcCarData, including a failed (bool) cast of isDel, also
                    // land here, and only the stack trace is logged.
                    RaceDebug.LogWarning(string.Format("Parse Car List Error:{0}", e.StackTrace));
                }
            } else {
                RaceDebug.LogWarning("Car List Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Car List:{0}", www.error));
        }

        REQUEST_COUNT--;
    }

    static void ProcCarData(string json) {
        var jd = LitJson.JsonMapper.ToObject(json);

        bool isDel = false;
        if (JsonHelper.HasKey(jd, "isDel")) {
            isDel = (bool) jd["isDel"];
        }
        // The delete and refresh run even when the response has no "cars" key or an empty list.
        if (isDel) {
            CarDataManager.DelServerCar();
            CarDataManager.RefreshCarList();
        }

        if (!JsonHelper.HasKey(jd, "cars")) {
            return;
        }
        var list = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<CarItem>>(jd["cars"].ToJson());
        if (null == list || list.Count <= 0) {
            return;
        }

        // Add, then save, then refresh, so the refreshed list includes the new cars.
        CarDataManager.AddServerCar(list);
        CarDataManager.SaveServerCar();
        CarDataManager.RefreshCarList();
    }

    void OnDestroy() {
        // Destroyed mid-request (a scene change), its coroutines stop before they count down.
        if (requester == this) {
            REQUEST_COUNT = 0;
        }
    }
}
