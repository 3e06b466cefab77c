/*
 * One row in the power-up shop. Start fills the icon, price and description. OnEnable and every
 * Update call RefreshData, which rereads the owned count and the rolled random power-up and resets
 * the button state. BuyClick handles four cases in turn: a VIP free claim, too little currency, a
 * random purchase with a repeat confirmation, and a normal purchase that adds one to the owned
 * count. Every paid path then deducts the cost.
 */
using UnityEngine;
using System;

public class UIPowerUPItem : MonoBehaviour {

    #region 变量
    /// <summary>
    /// 购买按钮
    /// </summary>
    public UIButton buyButton;                                  

    /// <summary>
    /// 购买按钮文本
    /// </summary>
    public UILabel buyLabel;

    /// <summary>
    /// 拥有数量
    /// </summary>
    public UILabel hasLabel;                    

    /// <summary>
    /// 花费数量
    /// </summary>
    public UILabel costLabel;                   

    /// <summary>
    /// 道具描述
    /// </summary>
    public UILabel descLabel;                  

    /// <summary>
    /// 道具图标
    /// </summary>
    public UISprite iconSprite;                 

    /// <summary>
    /// 花费图标
    /// </summary>
    public UISprite costSprite;                 

    /// <summary>
    /// 道具信息
    /// </summary>
    public PowerUpInfo powerUpInfo;

    /// <summary>
    /// Marker shown only when this row is the VIP free power-up.
    /// </summary>
    public GameObject vipFree;

    //购买道具动画创建的ICON对象的脚本
    public xlHUDText hudTxt;

    /// <summary>
    /// 是否提示重复购买随机道具
    /// </summary>
    private bool isTipRepeat = true;

    #endregion

    void Awake()
    {
        // Wired in Awake so the button works as soon as the row exists.
        UIEventListener.Get(buyButton.gameObject).onClick = BuyClick;
    }

    // Use this for initialization
    void Start()
    {
        try
        {
            // The random power-up has no owned count, so the count's parent is hidden; other types
            // show how many the user owns.
            if (UserPowerUp.Random == powerUpInfo.powerType)
            {
                NGUITools.SetActive(hasLabel.parent.gameObject, false);
            }
            else
            {
                hasLabel.text = PowerUpDataManager.GetUserPowerNum(powerUpInfo.powerType).ToString();
            }
            iconSprite.spriteName = SpriteInfo.Garage.GetIconByType(powerUpInfo.powerType);
            costLabel.text = powerUpInfo.costNumber.ToString();
            descLabel.text = powerUpInfo.description;
            costSprite.spriteName = SpriteInfo.Garage.GetIconByType(powerUpInfo.costType);

            // Gives the button its initial look; RefreshData re-evaluates it every frame
            // afterwards.
            SetButtonState();
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("UIPowerUPItem Start Error! " + e.Message);
        }
    }

    void OnEnable()
    {
        RefreshData();
    }

    void Update()
    {
        // Refreshing every frame keeps counts, the random description and the VIP state current
        // when they change elsewhere.
        RefreshData();
    }

    public void PlayAddTipAnim()
    {
        if (null == hudTxt)
        {
            return;
        }
        // Floats a yellow "+1" over the row; nothing happens when no HUD text is attached.
        hudTxt.Add("+1", Color.yellow, 0.1f);
    }

    private void RefreshData()
    {
        // powerUpInfo is assigned after the row is created, so frames before that do nothing.
        if (powerUpInfo == null)
        {
            return;
        }

        hasLabel.text = PowerUpDataManager.GetUserPowerNum(powerUpInfo.powerType).ToString();

        //更新随机道具显示
        if (powerUpInfo.powerType == UserPowerUp.Random)
        {
            RandomPowerUp randomPowerUp = PowerUpDataManager.randomPowerUp;
            if (randomPowerUp != null)
            {
                // A cyan-like colour, RGB (2, 224, 255) scaled to 0–1, marks that a random
                // power-up has been rolled.
                descLabel.color = new Color(2f / 255f, 224f / 255f, 1);
                descLabel.text = randomPowerUp.powerUpInfo.description;
            }
        }

        SetButtonState();
    }

    private void SetButtonState()
    {
        //VIP
        if (VipDataManager.GetPowerUpNum() > 0 && PowerUpDataManager.vipFreePowerUp == powerUpInfo.powerType)
        {
            if (PowerUpDataManager.vipPowerUpIsBuy)
            {
                buyLabel.text = TextAssetRead.GetStringByKey("vip_free", VipDataManager.GetPowerUpNum() - 1);
                buyButton.SetState(UIButtonColor.State.Disabled, true);
            }
            else
            {
                buyLabel.text = TextAssetRead.GetStringByKey("vip_free", VipDataManager.GetPowerUpNum());
            }
            NGUITools.SetActive(vipFree, true);
        }
        else
        {
            // The else branch restores the normal state, which matters because this runs every
            // frame and must undo the disabled VIP look.
            buyButton.SetState(UIButtonColor.State.Normal, true);
            buyLabel.text = TextAssetRead.GetStringByKey("Buy");
            NGUITools.SetActive(vipFree, false);
        }
    }

    /// <summary>
    /// 道具购买点击事件
    /// </summary>
    /// <param name="go"></param>
    public void BuyClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        #region vip 免费使用道具

        //vip 免费使用道具
        if (VipDataManager.GetPowerUpNum() > 0 && PowerUpDataManager.vipFreePowerUp == powerUpInfo.powerType    
            && !PowerUpDataManager.vipPowerUpIsBuy)
        {
            // The free claim returns before the currency check, so nothing is deducted.
            PowerUpDataManager.vipPowerUpIsBuy = true;
            PowerUpDataManager.vipPowerUpUse = false;
            RefreshData();

            return;
        }

        #endregion

        // When funds are short, diamond costs open the shop and gold costs open the gold exchange
        // dialog; other cost types simply return.
        if (!DataManager.IsEnough(powerUpInfo.costNumber, powerUpInfo.costType))
        {
            if (AwardType.Diamond == powerUpInfo.costType)
            {
                GarageButtons.instance.ShowGotoShop("Pay_Not_Enough_Diamond");
            }
            else if (AwardType.Gold == powerUpInfo.costType)
            {
                GarageButtons.instance.ShowChangeGoldDialog(powerUpInfo.costNumber);
            }
            return;
        }

        if (UserPowerUp.Random == powerUpInfo.powerType)
        {
            // A second random purchase asks for confirmation first. RepeatClick then re-enters
            // this method.
            if (PowerUpDataManager.buyRandomTimes >= 1 && isTipRepeat)
            {
                MessageBox randomRepeatmsg = GaragePanels.instance.messageBox;
                randomRepeatmsg.okButtonTxt = TextAssetRead.GetStringByKey("Sure");
                randomRepeatmsg.Show(true);
                randomRepeatmsg.SetContent("PowerUp_Randdom_Tip");
                randomRepeatmsg.SetSureNotify(RepeatClick);
                return;
            }
            // The counter rises before the roll, so the next random purchase triggers the prompt.
            PowerUpDataManager.buyRandomTimes++;
            PowerUpInfo info = PowerUpDataManager.RandomPowerUp().powerUpInfo;
            RaceDebug.Log("Random PowerUp=" + info.description + "," + info.powerType + "," + info.value);
        }
        else
        {
            PlayAddTipAnim();
            PowerUpDataManager.AddUserPowerNum(powerUpInfo.powerType, 1);
        }

        // Reached by both the random and the normal branch, so the cost is deducted after the item
        // is granted.
        DataManager.SubNumber(powerUpInfo.costNumber, powerUpInfo.costType);

        RefreshData();
    }

    /// <summary>
    /// 点击免费将道具使用
    /// </summary>
    /// <returns></returns>
    private bool AddPowerForVip()
    {
        // Consumes one VIP free use, saves the VIP data and refreshes; returns false with no
        // change when no uses remain.
        VipItem vipItem = VipDataManager.GetCurrentVipItem();
        UserVipInfo userVipInfo = VipDataManager.userVipInfo;

        if (VipDataManager.GetPowerUpNum() > 0)
        {
            userVipInfo.AddUsePowerUp(1);

            VipDataManager.SaveUserVipInfo();

            RefreshData();

            return true;
        }
        return false;
    }

    private void RepeatClick()
    {
        // Resetting the counter lets the re-entered BuyClick skip the prompt. isTipRepeat is
        // cleared afterwards, so this row does not prompt again.
        PowerUpDataManager.buyRandomTimes = 0;
        BuyClick(null);
        isTipRepeat = false;
    }
}
