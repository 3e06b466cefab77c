/*
 * Garage panel that lists the purchasable power-ups. Awake wires the return button and creates one
 * item per entry in PowerUpDataManager.powerUpList. Each OnEnable hides the car line, resets the
 * scroll view and registers Hide as the shop's close callback. Hide runs CloseNotify and then
 * deactivates the panel.
 */
using UnityEngine;

public class PanelPowerUp : MonoBehaviour {
    #region 变量

    public GameObject powerUpItemPrefab;                                                     //道具预设体


    public GameObject powerUpItemParent;                                                     //道具父物体

    public GameObject returnButton;                                                          //返回按钮

    public UIPlayTween playTween;                                                            //动画播放

    public delegate void CloseHandler();

    public CloseHandler CloseNotify;

    public ResetScroll resetScroll;

    #endregion

	void Awake () 
    {
        if (returnButton)
        {
            // Depends on GarageButtons.instance already existing when this Awake runs.
            UIEventListener.Get(returnButton).onClick = GarageButtons.instance.PanelPowerUpToMain;
        }

        // The list is built once in Awake, so entries added to powerUpList later do not appear.
        InitPowerUpList();
	}

    void OnEnable()
    {
        UIEffectManager.instance.carLine.SetActive(false);

        resetScroll.resetScrollState();

        // Registered on every enable, so the shop can close this panel each time it is shown.
        GaragePanels.instance.panelShop.SetCloseNotify(8, Hide);
    }

    public void Hide() 
    {
        // The callback runs while the panel is still active, before the deactivation below.
        if (CloseNotify != null)
        {
            CloseNotify();
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 隐藏返回按钮
    /// </summary>
    public void HideReturnButton()
    {
        returnButton.SetActive(false);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        returnButton.SetActive(true);
    }

    private void InitPowerUpList()
    {
        UIGrid grid = powerUpItemParent.GetComponentInChildren<UIGrid>();

        foreach (var  item in PowerUpDataManager.powerUpList)
        {
            GameObject addItem = NGUITools.AddChild(powerUpItemParent, powerUpItemPrefab);
            UIPowerUPItem powerUpItem = addItem.GetComponent<UIPowerUPItem>();
            // Assigned straight after AddChild. The item's Start, which reads powerUpInfo, runs
            // later, so the data arrives in time.
            powerUpItem.powerUpInfo = item;
        }
    }
}
