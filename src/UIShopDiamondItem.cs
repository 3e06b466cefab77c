/*
 * Diamond pack bought with real money. Start fills the tip, price, amount and icon once. BuyClick
 * opens the PayMessager fee dialog and points its success callback here. On success,
 * PaySuccessNotify records the recharge totals, recalculates the VIP level, closes the pay box,
 * credits the diamonds and shows a toast.
 */
using UnityEngine;
using System;

public class UIShopDiamondItem : MonoBehaviour {

    /// <summary>
    /// 花费的数量
    /// </summary>
    public UILabel costNumLabel;

    /// <summary>
    /// 添加的数量
    /// </summary>
    public UILabel addNumLabel;

    /// <summary>
    /// Tip内容
    /// </summary>
    public UILabel tipLabel;

    /// <summary>
    /// shop item
    /// </summary>
    public ShopItem shopItem;

    /// <summary>
    /// 购买按钮
    /// </summary>
    public UIButton buyButton;

    /// <summary>
    /// 钻石图标
    /// </summary>
    public UISprite iconSprite;

    /// <summary>
    /// 热门
    /// </summary>
    public UISprite hotSprite;

    /// <summary>
    /// 比例
    /// </summary>
    public UISprite scaleSprite;

    /// <summary>
    /// Optional container; when it is absent, the tip is not shown or hidden at all.
    /// </summary>
    public GameObject tipObject;

    // Use this for initialization
    void Awake()
    {
        try
        {
            UIEventListener.Get(buyButton.gameObject).onClick = BuyClick;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("ShopGasItem Awake error!" + e.Message);
        }
    }

    void Start()
    {
        // With no shopItem, the labels keep their prefab values.
        if (null == shopItem)
        {
            RaceDebug.LogWarning("ShopDiamondItem ShopItem is null!");
            return;
        }
        try
        {
            if (null != tipObject)
            {
               
                // An empty tip hides the whole tip container rather than showing an empty label.
                if (string.IsNullOrEmpty(shopItem.tipContent))     //没有Tip提示
                {
                    tipObject.SetActive(false);
                }
                else
                {
                    tipObject.SetActive(true);
                    tipLabel.text = shopItem.tipContent;
                }
            }

            // The price shown comes from the rmbYuan text, while the payment amount in BuyClick
            // comes from rmb.
            costNumLabel.text = shopItem.rmbYuan;
            addNumLabel.text = "X" + shopItem.totalNumber;

            iconSprite.spriteName = GetSpriteById(shopItem.id);
            iconSprite.MakePixelPerfect();
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("Shop gas item upadte error!" + e.Message);
        }
    }

    /// <summary>
    /// Ids 3 and 4 share one icon; any other id, for example 7, falls back to "Diamond5".
    /// </summary>
    private string GetSpriteById(int id)
    {
        string spriteName = "Diamond5";

        switch (id)
        {
            case 1:
                spriteName = "Diamond1";
                break;
            case 2:
                spriteName = "Diamond2";
                break;
            case 3:
                spriteName = "Diamond3";
                break;
            case 4:
                spriteName = "Diamond3";
                break;
            case 5:
                spriteName = "Diamond4";
                break;
            case 6:
                spriteName = "Diamond5";
                break;
        }
        return spriteName;
    }

    /// <summary>
    /// 购买点击
    /// </summary>
    /// <param name="go"></param>
    public void BuyClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        String tipTemplate = TextAssetRead.GetStringByKey("Shop_Buy_Diamond");
        // Template arguments are the price text and the total diamond count.
        String tipContent = String.Format(tipTemplate, shopItem.rmbYuan, shopItem.totalNumber);

        PayMessager.instance.ShowFeeDialog(shopItem.rmb, tipContent);
        // Set after the dialog opens; each click overwrites paySuccess, so the most recently
        // clicked item receives the result.
        PayMessager.instance.paySuccess = PaySuccessNotify;
    }

    private void PaySuccessNotify(PayMessager.PayResult payResult)
    {
        // The recharge totals record number and rmb, while the balance is credited with
        // totalNumber below.
        DataManager.getUserData().AddRechargeDiamondNum(shopItem.number);
        DataManager.getUserData().AddRechargeRmbNum(shopItem.rmb);

        // The VIP level is recalculated after the recharge totals are updated, so it counts this
        // purchase.
        VipDataManager.CalcVipLevel();

        GaragePanels.instance.payMessageBox.Close();

        //成功以后钻石增加并Toast提示
        DataManager.AddDiamond(shopItem.totalNumber, true);
        GaragePanels.instance.ToastKey("Shop_Buy_Dia", shopItem.totalNumber);

        RaceDebug.Log(String.Format("Buy {0} Diamond success!", shopItem.totalNumber));
    }

    private void PayCancelNotify(PayMessager.PayResult payResult)
    {

    }

    private void PayFailNotify(PayMessager.PayResult payResult)
    {

    }

    private void PayNoServiceNotify(PayMessager.PayResult payResult)
    {

    }
}
