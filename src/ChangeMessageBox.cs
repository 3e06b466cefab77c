/*
 * A modal exchange dialog that shows what is spent and what is received, with icons and counts
 * taken from changeInfo, and freezes the rest of the UI while it is open. Show activates the
 * object, fills the labels through SetData, collapses the layout to a single centred button,
 * switches UI effects off and pauses UIStateManager. Close undoes all of that in the reverse
 * direction, clears the static callback and tip text, and then fires CloseNotify. Awake makes all
 * three buttons close the dialog; SetTenClick and SetOneClick can later replace that default.
 */
using UnityEngine;
using System;

public class ChangeMessageBox : MonoBehaviour {

    /// <summary>
    /// 文本内容
    /// </summary>
    public String content;

    /// <summary>
    /// 标题
    /// </summary>
    public String title;

    /// <summary>
    /// 文本内容label
    /// </summary>
    public UILabel contentLabel;

    /// <summary>
    /// 标题label
    /// </summary>
    public UILabel titleLabel;

    /// <summary>
    /// ok按钮
    /// </summary>
    public UIButton tenButton;

    /// <summary>
    /// cancle按钮
    /// </summary>
    public UIButton oneButton;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public UIButton closeButton;

    /// <summary>
    /// 要兑换的类型图标
    /// <remarks>消耗的道具</remarks>
    /// </summary>
    public UISprite fromSprite;

    /// <summary>
    /// 兑换成的类型图标
    /// </summary>
    public UISprite toSprite;

    /// <summary>
    /// 要兑换的数字
    /// <remarks>消耗的道具</remarks>
    /// </summary>
    public UILabel fromLabel;

    /// <summary>
    /// 兑换成的数字
    /// </summary>
    public UILabel toLabel;

    /// <summary>
    /// 兑换赠送的label
    /// </summary>
    public UILabel giveLabel;

    /// <summary>
    /// 兑换赠送的icon
    /// </summary>
    public UISprite giveSprite;

    /// <summary>
    /// 兑换的道具详细信息类
    /// </summary>
    public ChangeInfo changeInfo;

    /// <summary>
    /// Static, so it is shared by every instance; each Close resets it to an empty string.
    /// </summary>
    public static String changeForTip;

    public delegate void EventNotify();

    public EventNotify CloseNotify;

    public EventNotify SureNotify;

    private Vector3 initalPos;

    /// <summary>
    /// Static and cleared on every Close, so a caller must assign it again each time the dialog is
    /// shown.
    /// </summary>
    public static EventNotify ChangeSuccessNotify;

    void Awake()
    {
        // Every button gets Close as its click handler first, so the dialog can always be
        // dismissed until a caller overrides a button.
        InitEventListener();
        initalPos = oneButton.transform.localPosition;
    }

    private void InitEventListener()
    {
        try
        {
            UIEventListener.Get(oneButton.gameObject).onClick = Close;
            UIEventListener.Get(tenButton.gameObject).onClick = Close;
            UIEventListener.Get(closeButton.gameObject).onClick = Close;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("Init event listener error! " + e.Message);
        }
    }

    /// <summary>
    /// Replaces the default Close handler instead of adding to it. A null argument leaves Close in
    /// place.
    /// </summary>
    public void SetTenClick(UIEventListener.VoidDelegate okClick)
    {
        if (null == okClick)
        {
            return;
        }
        UIEventListener.Get(tenButton.gameObject).onClick = okClick;
    }

    /// <summary>
    /// Button callback form of Close: plays the cancel sound and then runs the same teardown as the
    /// public Close.
    /// </summary>
    private void Close(GameObject button)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);
        Close();
    }

    /// <summary>
    /// 设置关闭按钮点击事件
    /// </summary>
    /// <param name="closeNotify"></param>
    public void SetCloseNotify(EventNotify closeNotify)
    {
        CloseNotify = closeNotify;
    }

    /// <summary>
    /// 设置Ok按钮点击事件
    /// </summary>
    /// <param name="notify"></param>
    public void SetSureNotify(EventNotify notify)
    {
        SureNotify = notify;
    }

    /// <summary>
    /// Teardown runs before CloseNotify, so the callback already sees the dialog hidden and the UI
    /// resumed.
    /// </summary>
    public void Close()
    {
        ChangeSuccessNotify = null;
        changeForTip = String.Empty;
        gameObject.SetActive(false);
        UIEffectManager.SetAllEffectState(true);
        // Balances the Pause issued in Show; Close that is not paired with a Show would resume an
        // unpaused state.
        UIStateManager.Resume();

        if (CloseNotify != null)
        {
            CloseNotify();
        }
    }

    /// <summary>
    /// The object is activated before SetData and RefreshButtonState so that their changes apply to
    /// a live hierarchy. Effects stay off and the UI stays paused until Close.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        SetData();
        RefreshButtonState();
        UIEffectManager.SetAllEffectState(false);
        UIStateManager.Pause();
    }

    /// <summary>
    /// 设置对话框one按钮的点击事件
    /// </summary>
    /// <param name="cancelClick"></param>
    public void SetOneClick(UIEventListener.VoidDelegate cancelClick)
    {
        // A null argument is ignored, so the one button keeps its Close handler.
        if (null == cancelClick)
        {
            return;
        }
        UIEventListener.Get(oneButton.gameObject).onClick = cancelClick;
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// 刷新按钮状态
    /// </summary>
    public void RefreshButtonState()
    {
        // Always reduces the dialog to the one button: the ten button and the give icon are
        // hidden.
        tenButton.gameObject.SetActive(false);
        giveSprite.gameObject.SetActive(false);

        Vector3 tempPos = oneButton.transform.localPosition;
        // Centres the one button horizontally and zeroes z while keeping y, for example (-120,
        // -80, 5) becomes (0, -80, 0).
        oneButton.transform.localPosition = new Vector3(0, tempPos.y, 0);
    }

    public void SetData()
    {
        try
        {
            // A blank content or title leaves whatever text the label already had.
            if (null != contentLabel && !StringHelper.IsBlank(content))
            {
                contentLabel.text = content;
            }
            if (null != titleLabel && !StringHelper.IsBlank(title))
            {
                titleLabel.text = title;
            }
      
            // changeInfo must be assigned before Show. If it is null, the exception is caught and
            // logged, and the icons and counts keep their previous values.
            toSprite.spriteName = SpriteInfo.Garage.GetIconByType(changeInfo.addType);
            toSprite.MakePixelPerfect();
            fromSprite.spriteName = SpriteInfo.Garage.GetIconByType(changeInfo.costType);
            fromSprite.MakePixelPerfect();

            // Counts are shown with an "X " prefix, for example addNumber 50 gives "X 50".
            toLabel.text = "X " + changeInfo.addNumber;
            fromLabel.text = "X " + changeInfo.costNumber;
            giveLabel.text = changeInfo.tip;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("ChangeMessageBox OnEnable Error" + e.Message);
        }
    }
}
