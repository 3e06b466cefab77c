/*
 * Requests the server configuration, parses it into a ServerConfig and stores it through
 * ServerConfigDataManager. Start is guarded by the shared static REQUEST_COUNT and a network
 * check. OnDestroy resets the count if the requesting instance is destroyed while its request is
 * pending.
 */
using System.Collections;
using UnityEngine;

public class LoadServerConfig : MonoBehaviour {
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static LoadServerConfig requester;

    void Start() {
        if (REQUEST_COUNT > 0) {
            return;
        }

        if (OSHelper.HasNetWork()) {
            requester = this;
            StartCoroutine(GetServerConfig());
        }
    }

    IEnumerator GetServerConfig() {
        REQUEST_COUNT++;

        WWW www = HttpHelper.WWWPost(URLs.GetInitUrl(), ProtocolParameter.InitConfig());
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string jsonstr = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    // ParseJson returns null for blank or unparsable text. config.ToString() then
                    // throws, the catch logs the message, and DoGetConfig is skipped, so the
                    // stored config stays as it was.
                    ServerConfig config = ServerConfig.ParseJson(jsonstr);
                    RaceDebug.Log("Load Server Config Response:\n" + config.ToString());
                    DoGetConfig(config);
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(string.Format("Parse Server Config Error:{0}", e.Message));
                }
            } else {
                RaceDebug.LogWarning("Server Config Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Load Server Error:{0}", www.error));
        }

        REQUEST_COUNT--;
    }

    void DoGetConfig(ServerConfig config) {
        // The new config is assigned first and Save is called after it.
        ServerConfigDataManager.serverConfig = config;
        ServerConfigDataManager.Save();
    }

    void OnDestroy() {
        // Destroyed mid-request (a scene change), its coroutines stop before they count down.
        if (requester == this) {
            REQUEST_COUNT = 0;
        }
    }
}
