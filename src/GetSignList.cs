/*
 * Requests the sign-in data and hands it to SignInDataManager. Unlike the other loaders, nothing
 * starts on its own: Awake publishes the instance, and a request goes out only when Init is
 * called. Init applies the shared REQUEST_COUNT guard and the network check before starting Check.
 */
using System.Collections;
using UnityEngine;

public class GetSignList : MonoBehaviour {
    public static GetSignList instance;
    
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static GetSignList requester;

    private void Awake()
    {
        // The most recently awakened instance replaces any earlier one in this static field.
        instance = this;
    }

    public void Init() {
        if (REQUEST_COUNT > 0) {
            return;
        }

        if (OSHelper.HasNetWork()) {
            requester = this;
            StartCoroutine(Check());
        }
    }

    public IEnumerator Check() {
        REQUEST_COUNT++;
        // Tag "0" is the single-argument GetSignIn form, so no "days" field is sent.
        WWW www = HttpHelper.WWWPost(URLs.GetSignInURL(), ProtocolParameter.GetSignIn("0"));
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    RaceDebug.Log("Get SignIn List Response:\n" + json);
                    var signInData = LitJson.JsonMapper.ToObject<SignInDataItem>(json);
                    SignInDataManager.SetSignInList(signInData);
                    // isLoadOver is set only after SetSignInList succeeds. On an error, a blank
                    // response or a parse failure, it keeps its earlier value.
                    SignInDataManager.isLoadOver = true;
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(string.Format("Parse SignIn List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.LogWarning("SignIn List Response Is Null!");
            }
        }else {
            RaceDebug.LogWarning(string.Format("Get SignIn List:{0}", www.error));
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
