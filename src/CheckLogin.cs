/*
 * Logs in once per session at startup and then fetches the login award, using a static
 * REQUEST_COUNT so another CheckLogin starting while requests are in flight does nothing. Login
 * posts only while NormalRaceInfo.isLogin is false. It passes the reply through SwapChar and
 * StringCrypto.getValue, parses it as AccountInfo and copies the identity into the stored account.
 * It then chains into GetLoginAward whether or not the login happened. Each coroutine raises the
 * counter when it starts and lowers it when it ends.
 */
using UnityEngine;
using System.Collections;

public class CheckLogin : MonoBehaviour
{
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static CheckLogin requester;
    void Start()
    {
        // Another instance's requests are still pending.
        if (REQUEST_COUNT > 0)
        {
            return;
        }
        // Without a network neither the login nor the award request is made.
        if (OSHelper.HasNetWork() == true)
        {
            requester = this;
            StartCoroutine(Login());
        }
    }

    private IEnumerator Login()
    {
        // If the player is already logged in, the method skips straight to the award request.
        if (!NormalRaceInfo.isLogin)
        {
            // The count goes up before the wait so that a Start running meanwhile sees a pending
            // request.
            REQUEST_COUNT++;
            WWW www = HttpHelper.WWWPost(
                URLs.GetLoginUrl(),
                ProtocolParameter.Login());
            yield return www;
            if (StringHelper.IsBlank(www.error))
            {
                if (!StringHelper.IsBlank(www.text))
                {
                    try
                    {
                        //解密后得到 userId
                        string jsonstr = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));
                        RaceDebug.Log("Login Response Received");
                        AccountInfo login = AccountInfo.ParseJson(jsonstr);
                        // Any exception in decoding, parsing or DoLoginFinish is logged here and
                        // leaves the login unfinished.
                        DoLoginFinish(login);
                    }
                    catch (System.Exception e)
                    {
                        RaceDebug.LogWarning(string.Format("Parse Login Info Error:{0}", e.StackTrace));
                    }
                }
                else
                {
                    RaceDebug.LogWarning("Login Response Is Null!");
                }
            }
            else
            {
                RaceDebug.LogWarning(string.Format("Login Error:{0}", www.error));
            }
            // This runs after every outcome, since the parse errors are caught above.
            REQUEST_COUNT--;
        }
        // The award is requested whether the login succeeded or failed.
        StartCoroutine(GetLoginAward());
    }
    private void DoLoginFinish(AccountInfo login)
    {
        // Only the three identity fields are merged into the stored account; its other stored
        // values are kept.
        AccountInfo info = DataManager.GetAccountInfo();
        info.UserId = login.UserId;
        info.NickName = login.NickName;
        info.SessionId = login.SessionId;
        DataManager.SetAccountInfo(info, true);
        // 设置支付id
		PayMessager.SetUserId();
        //获取签到列表
        GetSignList.instance.Init();
        // This is set last, so if any earlier step throws, isLogin stays false and the next Login
        // tries again.
        NormalRaceInfo.isLogin = true;
    }
    private IEnumerator GetLoginAward()
    {
        // Counted separately, so the login and award requests each hold the counter while they are
        // pending.
        REQUEST_COUNT++;
        WWW www = HttpHelper.WWWPost(
            URLs.GetAwardUrl(),
            ProtocolParameter.GetAward("1"));//登录送奖
        yield return www;
        if (StringHelper.IsBlank(www.error))
        {
            if (!StringHelper.IsBlank(www.text))
            {
                try
                {
                    string jsonstr = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));
                    RaceDebug.Log("Login Award List:\n" + jsonstr);
                    AwardItem award = DataModel<AwardItem>.ParseJson(jsonstr);
                    DataManager.loginAward = award;
                }
                catch (System.Exception e)
                {
                    RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
                }
            }
            else
            {
                RaceDebug.LogWarning("Login Award Response Is Null!");
            }
        }
        else
        {
            RaceDebug.LogWarning(string.Format("Login Award Error:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    void OnDestroy()
    {
        // Destroyed mid-request (a scene change), its coroutines stop before they count down.
        if (requester == this)
        {
            // Zeroing the counter lets the next CheckLogin start its requests.
            REQUEST_COUNT = 0;
        }
    }
}
