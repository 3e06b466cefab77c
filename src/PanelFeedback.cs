/*
 * Collects feedback text from an input field and posts it to a server on the submit button's
 * click. Awake wires the click to FeedbackClick, which checks the network and the text, shows a
 * toast and starts the SubmitFeedback coroutine; that coroutine only logs the outcome.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 反馈界面
/// </summary>
public class PanelFeedback : MonoBehaviour
{
    public UIButton submitFeedback;
    public UIInput feedbackContent;

    public delegate void CloseHandler();
    public CloseHandler CloseNotify;

    void Awake()
    {
        try
        {
            // If submitFeedback is unassigned, the exception is caught and logged, and the button
            // is left without a handler.
            UIEventListener.Get(submitFeedback.gameObject).onClick = FeedbackClick;
        }
        catch (System.Exception e)
        {
            RaceDebug.LogError("Init listener error!" + e.Message);
        }
    }
    public void FeedbackClick(GameObject go)
    {
        try
        {
            UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
            // Each check returns right after its toast, so no request is sent offline or with
            // blank text.
            if (!OSHelper.HasNetWork())
            {
                GaragePanels.instance.ToastKey("NetWork");
                return;
            }
            if (StringHelper.IsBlank(feedbackContent.value))
            {
                GaragePanels.instance.ToastKey("FeedNone");
                return;
            }
            // This toast appears before the request starts, so it does not depend on the server
            // reply.
            GaragePanels.instance.ToastKey("FeedSusess");
            RaceDebug.Log("Feedback content:" + feedbackContent.value);
            StartCoroutine(SubmitFeedback(feedbackContent.value));
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("Feed back error!" + e.Message);
        }
    }

    IEnumerator SubmitFeedback(string content)
    {
        WWW www = HttpHelper.WWWPost(URLs.GetFeedBackUrl(), ProtocolParameter.GetFeedBack(content));
        yield return www;

        // A blank error means the request completed. The body then goes through SwapChar and
        // StringCrypto.getValue, and any exception from them is only logged.
        if (StringHelper.IsBlank(www.error))
        {

            if (!StringHelper.IsBlank(www.text))
            {
                try
                {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text,0,1));
                    RaceDebug.Log("Feed Sucess");
                }
                catch (System.Exception e)
                {
                    RaceDebug.LogWarning(string.Format("Submit feedback Error:{0}", e.Message));
                }
            }
            else
            {
                RaceDebug.LogWarning("Submit feedback Response Is Null!");
            }
        }
        else
        {
            RaceDebug.LogWarning(string.Format("Submit feedback error:{0}", www.error));
        }
    }
}
