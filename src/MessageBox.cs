/*
 * A reusable confirm dialog built on NGUI. Awake wires the OK, cancel and close buttons to
 * handlers that play a sound, call Close, and then invoke the matching optional callback. Show
 * activates the box, places the OK button, copies any non-blank preset texts onto the labels,
 * pauses the UI state and turns effects off. Close undoes that and also hides the cancel button,
 * so a caller who wants that button must activate it again before each Show. Show(true) first
 * restores the default button texts, clears the callbacks and rewires the default handlers.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// MessageBox 弹窗
/// </summary>
public class MessageBox : MonoBehaviour
{
    public string content;

    public string okButtonTxt;

    public string cancelButtonTxt;

    public string title;

    public UILabel contentLabel;
    
    public UILabel titleLabel;
    
    public UIButton okButton;

    public UIButton cancelButton;

    public UIButton closeButton;
    
    public UILabel okLabel;

    public UILabel cancelLabel;

    /// <summary>
    /// The callback type for the three button notifications; it takes no arguments.
    /// </summary>
    public delegate void EventNotify();

    public EventNotify SureNotify;

    public EventNotify CancelNotify;

    public EventNotify CloseNotify;

    // 初始化信息
    void Awake()
    {
        // The buttons are wired in Awake so the handlers exist before any Show. A missing
        // reference is logged, and the buttons after it in the order cancel, close, OK stay
        // unwired.
        InitEventListener();
    }

    /// <summary>
    /// 控件显示时调用
    /// </summary>
    void OnEnable()
    {
        // Blank content or title leaves the label's earlier text in place, as Show does for content.
        if (contentLabel != null && !StringHelper.IsBlank(content))
        {
            contentLabel.text = content;
        }

        if (titleLabel != null && !StringHelper.IsBlank(title))
        {
            titleLabel.text = title;
        }
    }

    #region 按钮点击

    /// <summary>
    /// 关闭按钮
    /// </summary>
    /// <param name="go"></param>
    void CloseClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);
        // Close runs before the callback, so the callback can reopen the box with new content
        // without it being closed again.
        Close();
        if (CloseNotify != null)
        {
            CloseNotify();
        }
    }

    //初始化按钮事件
    void InitEventListener()
    {
        try
        {

            UIEventListener.Get(cancelButton.gameObject).onClick = CancelClick;
            UIEventListener.Get(closeButton.gameObject).onClick = CloseClick;
            UIEventListener.Get(okButton.gameObject).onClick = SureClick;

        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
        }
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    /// <param name="go"></param>
    void CancelClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);

        Close();

        if (CancelNotify != null)
        {
            CancelNotify();
        }
    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    /// <param name="go"></param>
    void SureClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        Close();

        if (SureNotify != null)
        {
            SureNotify();
        }
    }

    /// <summary>
    /// 设置点击确认按钮时的通知
    /// </summary>
    /// <param name="notify"></param>
    public void SetSureNotify(EventNotify notify)
    {
        SureNotify = notify;
    }

    /// <summary>
    /// 设置点击取消按钮时的通知
    /// </summary>
    /// <param name="notify"></param>
    public void SetCancelNotify(EventNotify notify)
    {
        CancelNotify = notify;
    }

    /// <summary>
    /// 设置点击关闭按钮时的通知
    /// </summary>
    /// <param name="notify"></param>
    public void SetCloseNotify(EventNotify notify)
    {
        CloseNotify = notify;
    }

    /// <summary>
    /// Uses one callback for both close and cancel; the OK callback stays as it was.
    /// </summary>
    public void SetAllCloseNotify(EventNotify notify)
    {
        CloseNotify = notify;
        CancelNotify = notify;
    }
    /// <summary>
    /// 设置确定按钮的点击事件
    /// </summary>
    /// <param name="okClick"></param>
    public void SetOkClick(UIEventListener.VoidDelegate okClick)
    {

        // A null delegate keeps the current OK handler. A given handler replaces SureClick, so on
        // OK there is no sound, no Close and no SureNotify unless the handler does them.
        if (okClick == null)
        {
            return;
        }
        UIEventListener.Get(okButton.gameObject).onClick = okClick;

    }

    /// <summary>
    /// 设置内容要显示的文字，替换原本的文字
    /// </summary>
    /// <param name="key"></param>
    /// <param name="objects"></param>
    public void SetContent(string key, params object[] objects)
    {
        if (contentLabel != null)
        {
            // The text is the localized string for key, formatted with objects. The content field
            // is not changed, so a later Show with non-blank content overwrites this text.
            contentLabel.text = TextAssetRead.GetStringByKey(key, objects);
        }
    }
    /// <summary>
    /// 设置确认按钮要显示的文字
    /// </summary>
    /// <param name="key"></param>
    public void SetSureText(string key)
    {
        // Show overwrites this text when okButtonTxt is non-blank.
        okLabel.text = TextAssetRead.GetStringByKey(key);
    }
    /// <summary>
    /// 点击确认关闭
    /// </summary>
    public void SetOkClickClose()
    {
        // OK then only closes the box, with no sound and no SureNotify.
        UIEventListener.Get(okButton.gameObject).onClick = Close;
    }

    public void SetCancelClick(UIEventListener.VoidDelegate cancelClick)
    {
        if (cancelClick == null)
        {
            return;
        }
        // This handler replaces both CancelClick and CloseClick, so CancelNotify and CloseNotify
        // no longer fire from these buttons.
        UIEventListener.Get(closeButton.gameObject).onClick = cancelClick;
        UIEventListener.Get(cancelButton.gameObject).onClick = cancelClick;
    }

    #endregion

    #region 操作方法

    /// <summary>
    /// 显示界面
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);

        SetButtonPos();

        // A blank content leaves the text set earlier by SetContent in place.
        if (!StringHelper.IsBlank(content))
        {
            contentLabel.text = content;
        }

        if (!StringHelper.IsBlank(okButtonTxt) && okLabel != null)
        {
            okLabel.text = okButtonTxt;
        }

        if (!StringHelper.IsBlank(cancelButtonTxt) && cancelLabel != null)
        {
            cancelLabel.text = cancelButtonTxt;
        }
        // Effects stay off while the box is up; this Pause pairs with the Resume in Close.
        UIEffectManager.SetAllEffectState(false);

        UIStateManager.Pause();
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public void Show(bool reset) {
        // A reset restores the localized "Sure" and "Cancel" texts, drops all three callbacks, and
        // rewires handlers that SetOkClick, SetOkClickClose or SetCancelClick replaced.
        if (reset)
        {
            okLabel.text = TextAssetRead.GetStringByKey("Sure");
            cancelLabel.text = TextAssetRead.GetStringByKey("Cancel");
            CancelNotify = null;
            SureNotify = null;
            CloseNotify = null;
            InitEventListener();
        }
        Show();
    }
    /// <summary>
    /// 是否显示
    /// </summary>
    /// <returns></returns>
    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    public void SetButtonPos()
    {
        // OK is centred at x 0 when cancel is hidden, and moved to x -130 beside it otherwise; y
        // and z are kept.
        if (!cancelButton.GetActive())
        {
            okButton.transform.localPosition = new Vector3(0, okButton.transform.localPosition.y, okButton.transform.localPosition.z);
        }
        else
        {
            okButton.transform.localPosition = new Vector3(-130, okButton.transform.localPosition.y, okButton.transform.localPosition.z);
        }
    }

    /// <summary>
    /// 关闭铵钮点击
    /// </summary>
    /// <param name="button"></param>
    void Close(GameObject button)
    {
        Close();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Close()
    {
        // UIPayEvent events are cleared on every close path, whether from a button or a direct
        // call.
        UIPayEvent.ClearEvent();
        gameObject.SetActive(false);
        // Cancel is hidden on every close, so it stays hidden at the next Show unless someone
        // activates it.
        cancelButton.gameObject.SetActive(false);

        UIEffectManager.SetAllEffectState(true);

        UIStateManager.Resume();
    }

    #endregion
}
