/*
 * Fetches the four lottery entries from the server and stores them in LotteryDataManager. It uses
 * the same pattern as the other list loaders: a static REQUEST_COUNT guard in Start, then a
 * coroutine that posts, waits, and turns the response into JSON through StringHelper.SwapChar and
 * StringCrypto.getValue. OnDestroy clears the count when the requesting instance is destroyed.
 */
using System.Collections;
using RaceDll;
using UnityEngine;

public class GetLotteryList : MonoBehaviour {
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static GetLotteryList requester;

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
        // The count rises before the first yield and falls only after the response is handled.
        REQUEST_COUNT++;

        WWW www = HttpHelper.WWWPost(URLs.GetLottery(), ProtocolParameter.GetLottery());
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    RaceDebug.Log("Get Lottery List Response:\n" + json);

                    var jd = LitJson.JsonMapper.ToObject(json);

                    // The keys are read and assigned one at a time. If an exception is thrown
                    // partway, the entries already assigned keep their new values and the later
                    // ones keep their old ones.
                    var data = jd["dia1"].ToJson();
                    LotteryDataManager.diamondLottery1 = JsonHelper.ParseJson<LotteryInfo>(data, false);

                    data = jd["dia10"].ToJson();
                    LotteryDataManager.diamondLottery10 = JsonHelper.ParseJson<LotteryInfo>(data, false);

                    data = jd["gold1"].ToJson();
                    LotteryDataManager.goldLottery1 = JsonHelper.ParseJson<LotteryInfo>(data, false);

                    data = jd["gold10"].ToJson();
                    LotteryDataManager.goldLottery10 = JsonHelper.ParseJson<LotteryInfo>(data, false);
                } catch (System.Exception e) {
                    // Only the exception message is logged, not its stack trace.
                    RaceDebug.LogWarning(string.Format("Parse Lottery List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.Log("Get Lottery Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Lottery List:{0}", www.error));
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
