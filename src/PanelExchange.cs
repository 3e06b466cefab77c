/*
 * A redeem-code dialog. Start wires the confirm, close and clear buttons. Confirming checks the
 * network, shows the loading panel and starts Check, which POSTs the entered code, decodes the
 * reply and grants the award it describes. Once the reply arrives, the loading panel hides and a
 * toast shows: the server's description on success, or a localized failure or network message.
 */
using UnityEngine;
using System.Collections;
using LitJson;
public class PanelExchange : MonoBehaviour
{
    public UIButton closeBtn;
    public UIButton sureBtn;
    public UIButton clearBtn;

    public UIInput text;
    private string code;
    public delegate void CloseHandler();
    public CloseHandler CloseNotify;

    void Start()
    {
        try
        {
            UIEventListener.Get(sureBtn.gameObject).onClick = ExchangeClick;
            UIEventListener.Get(closeBtn.gameObject).onClick = CloseClick;
            UIEventListener.Get(clearBtn.gameObject).onClick = ClearClick;
            // Reads the initial input; ExchangeClick reads it again before sending.
            code = text.value;
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("PanelExchange Listener error:" + e.ToString());
        }

    }

    void Update()
    {
    }

    void ClearClick(GameObject go)
    {
        // Clears the input field; the cached code keeps its value until the next confirm.
        text.value = null;
    }

    void CloseClick(GameObject go)
    {

        // Destroy takes effect at the end of the frame, so CloseNotify still runs with this object
        // intact.
        Destroy(gameObject);

        if (CloseNotify != null)
        {
            CloseNotify();
        }
    }

    void ExchangeClick(GameObject go)
    {

        // Without network a toast shows and the loading panel never appears.
        if (!OSHelper.HasNetWork())
        {
            GaragePanels.instance.ToastKey("NetWork");
            return;
        }

        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        GaragePanels.instance.panelLoad.Show();

        code = text.value;
        StartCoroutine(Check(code));

    }

    public IEnumerator Check(string tag)
    {
        WWW www =
                     HttpHelper.WWWPost(URLs.GetExchangeUrl(), ProtocolParameter.Exchange(tag));

        yield return www;
        // Hidden right after the reply arrives on every path, before the result is checked.
        GaragePanels.instance.panelLoad.Hide();
        if (StringHelper.IsBlank(www.error))
        {
            if (!StringHelper.IsBlank(www.text))
            {
                try
                {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));
                    RaceDebug.Log("Get Exchange Response:\n" + json);
                    JsonData jd = JsonMapper.ToObject(json);
                    AwardItem ai = new AwardItem();
                    // The reply needs integer "type" and "number" fields and a "description"; a
                    // missing key or wrong type throws and is reported as an exchange failure.
                    ai.type = (AwardType)(int)jd["type"];
                    ai.number = (int)jd["number"];
                    //提示需要用的字段获取方法
                    GaragePanels.instance.Toast(jd["description"].ToString());
                    DataManager.AddAward(ai);
                }
                catch (System.Exception e)
                {
                    GaragePanels.instance.ToastKey("ExchangeFailed");
                    RaceDebug.LogWarning(string.Format("PanelExchange Error:{0}", e.Message));
                }

            }
            else
            {
                GaragePanels.instance.ToastKey("ExchangeFailed");
                RaceDebug.LogWarning("PanelExchange Response Is Null!");
            }
        }
        else
        {
            GaragePanels.instance.ToastKey("NetWork");
            RaceDebug.LogWarning(string.Format("PanelExchange www error:{0}", www.error));
        }
    }
}
