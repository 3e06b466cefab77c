/*
 * Drives the garage's main panel: browsing cars left and right, showing the viewed car's level,
 * name, type and lock icon, and toggling the gift buttons. RefreshData reads the car being looked
 * at from DataManager into mCarItem and runs on enable, on Show and after each browse. Browsing
 * also tells CarDataManager the new car and moves the 3D model through ChangeCar3D. The lock icon
 * opens the buy-car dialog. ShowCarUnlock offers a trip to the garage when given no car, and
 * closing that prompt returns the view to the car in use.
 */
using System;
using UnityEngine;

public class PanelMain : MonoBehaviour
{
    /// <summary>
    /// Static request flag that any code can set; Update then recomputes the lock icon on the next
    /// frame whose number is a multiple of 10, and clears the flag.
    /// </summary>
    public static bool isRefresh = true;


    public GameObject giftObject;


    public GameObject buttonObj;
    public GameObject leftButton;
    public GameObject rightButton;
    /// <summary>
    /// The car on screen, filled by RefreshData and by the browse and close handlers.
    /// </summary>
    CarItem mCarItem;
    public TweenPosition bottomAnim;

    public UILabel descCarLevel;
    public UILabel descCarName;
    public UILabel descCarType;

    public GameObject lockIcon;
    public GameObject carSlider;

    void Awake()
    {
        InitEventListener();
    }
    #region 事件

    private void InitEventListener()
    {
        try
        {
            UIEventListener.Get(leftButton).onClick = LeftClick;

            UIEventListener.Get(rightButton).onClick = RightClick;

            UIEventListener.Get(lockIcon).onClick = UnlockClick;

        }
        catch (Exception e)
        {
            RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
        }
    }

    void OnEnable()
    {
        RefreshData();
        // Each enable registers GaragePanels.HidePanels again as the shop's close notify.
        GaragePanels.instance.panelShop.SetCloseNotify(1,
            GaragePanels.instance.HidePanels);
        // Rewinding first makes the bottom bar animate again on every enable, not only the first.
        bottomAnim.ResetToBeginning();
        bottomAnim.PlayForward();
    }

    void Update()
    {
        if (!isRefresh)
        {
            return;
        }

        // For example, with the flag set at frame 41 the icon updates at frame 50; frames 41 to 49
        // do nothing.
        if (Time.frameCount % 10 == 0)
        {
            isRefresh = false;
            // Reads mCarItem, which RefreshData has filled on enable.
            if (mCarItem.isUnlock)
            {
                lockIcon.SetActive(false);
            }
            else
            {
                lockIcon.SetActive(true);
            }
        }
    }

    #endregion

    /// <summary>
    /// 隐藏按钮
    /// </summary>
    public void HideButton()
    {
        buttonObj.SetActive(false);
    }

    private void UnlockClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // Unity object check: the click only plays the sound if no GarageButtons instance exists.
        if (GarageButtons.instance)
        {
            // PayConstants.CurrentPoint is global state, so it is set before ShowBuyCar runs.
            PayConstants.CurrentPoint = PayConstants.Point.Main_Buy_Car;
            GarageButtons.instance.ShowBuyCar("Garage_Buy_Car_Lock");
        }
    }

    /// <summary>
    /// 设置是否可以左右滑动
    /// </summary>
    /// <param name="state"></param>
    public void SetStartGameState(bool state)
    {
        leftButton.SetActive(state);
        rightButton.SetActive(state);
        // carSlider may be unset; the arrow buttons are not checked.
        if (carSlider)
        {
            carSlider.SetActive(state);
        }
    }

    /// <summary>
    /// 显示按钮
    /// </summary>
    public void ShowButton()
    {
        buttonObj.SetActive(true);
    }

    /// <summary>
    /// 上一辆
    /// </summary>
    /// <param name="go"></param>
    private void LeftClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // CarDataManager picks the previous car. The same sequence of setting the look car, moving
        // the model and refreshing the labels is used by RightClick and GoToClose.
        mCarItem = CarDataManager.GetLookPreCarItem();
        CarDataManager.SetLookCar(mCarItem);
        ChangeCar3D.instance.MoveNowCar();
        RefreshData();
    }

    /// <summary>
    /// 下一辆
    /// </summary>
    /// <param name="go"></param>
    private void RightClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        mCarItem = CarDataManager.GetLookNextCarItem();
        CarDataManager.SetLookCar(mCarItem);
        ChangeCar3D.instance.MoveNowCar();

        RefreshData();
    }

    public bool ShowCarUnlock(CarItem carItem)
    {
        // Any non-null car passes, whatever its isUnlock value; only a null car opens the prompt
        // and returns false.
        if (carItem != null)
        {
            return true;
        }

        MessageBox panelMessageBox = GaragePanels.instance.messageBox;
        panelMessageBox.okButtonTxt = TextAssetRead.GetStringByKey("Pay_Goto_Shop");
        panelMessageBox.Show(true);
        panelMessageBox.SetContent("Garage_Lock_Goto");
        // Confirming goes to the garage through GotoGarage; any close path runs GoToClose.
        panelMessageBox.SetSureNotify(GotoGarage);
        panelMessageBox.SetAllCloseNotify(GoToClose);
        return false;

    }

    private void GoToClose()
    {
        GaragePanels.instance.messageBox.Close();
        // Returns the view to the car in use, discarding the browsed car.
        mCarItem = DataManager.GetUseCarItem();
        CarDataManager.SetLookCar(mCarItem);
        ChangeCar3D.instance.MoveNowCar();
        RefreshData();
    }

    private void GotoGarage()
    {
        CarDataManager.SetLookCar(mCarItem);
        ChangeCar3D.instance.MoveNowCar();
        GaragePanels.instance.messageBox.Close();

        // null is passed as the clicked object because no button started this call.
        GarageButtons.instance.GarageClick(null);
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshData()
    {
        // Overwrites mCarItem from DataManager, so earlier assignments by the handlers are
        // replaced by the stored look car.
        mCarItem = DataManager.GetLookCarItem();
        descCarLevel.text = mCarItem.level;
        descCarName.text = mCarItem.name;
        descCarType.text = mCarItem.type;
        GiftInfo giftInfo = GiftDataManager.GetCurrentGift();
        if (mCarItem.isUnlock)
        {
            if (lockIcon)
            {
                lockIcon.SetActive(false);
            }
        }
        else
        {
            if (lockIcon)
            {
                lockIcon.SetActive(true);
            }
        }

        // With no current gift, both the first-recharge and gift buttons are hidden.
        if (giftInfo == null)
        {
            xlNGUITools.SetActive(GarageButtons.instance.firstRechargeButton, false);
            xlNGUITools.SetActive(GarageButtons.instance.giftButton, false);
            return;
        }
        // A gift that is disabled or not buyable leaves both buttons as they were.
        if (giftInfo.enable && giftInfo.isCanBuy)
        {
            xlNGUITools.SetActive(GarageButtons.instance.firstRechargeButton, false);
            xlNGUITools.SetActive(GarageButtons.instance.giftButton, true);
        }

    }

    public void Show()
    {
        this.gameObject.SetActive(true);

        // Activating an inactive object already runs OnEnable and RefreshData; this call also
        // refreshes when the panel was already active.
        RefreshData();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
