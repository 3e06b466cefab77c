/*
 * Week or month card entry in the shop. Update rewrites the labels every frame. BuyClick records
 * the payment point for the card type and then branches. A week card opens the fee dialog, and
 * success goes to GarageButtons.MainMonthCardSuccess. A month card hides the shop and opens the
 * dedicated month card panel instead.
 */
using UnityEngine;
using System;

public class UIShopGiftCardItem : MonoBehaviour {

    public enum GiftCardType
    { 
        MonthCard,
        WeekCard,
    }

    /// <summary>
    /// 花费的RMB数量
    /// </summary>
    public UILabel costNumLabel;

    /// <summary>
    /// 添加的钻石数量
    /// </summary>
    public UILabel addNumLabel;

    /// <summary>
    /// 赠送文本描述内容
    /// </summary>
    public UILabel tipLabel;

    /// <summary>
    /// 名称
    /// </summary>
    public UILabel nameLabel;

    /// <summary>
    /// shop item
    /// </summary>
    public GiftCardInfo shopItem;

    /// <summary>
    /// 购买按钮
    /// </summary>
    public UIButton buyButton;

    /// <summary>
    /// 热门
    /// </summary>
    public UISprite hotSprite;

    /// <summary>
    /// 比例
    /// </summary>
    public UISprite scaleSprite;

    /// <summary>
    /// Chosen per instance; it decides both the payment point and which purchase flow BuyClick
    /// uses.
    /// </summary>
    public GiftCardType giftCardType;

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

    void Update()
    {
        if (null == shopItem)
        {
            RaceDebug.LogWarning("ShopGfitCardItem ShopItem is null!");
            return;
        }
        try
        {
            // The tip is written only when it is non-empty, so an empty tip keeps the label's
            // previous text.
            if (null != tipLabel && !string.IsNullOrEmpty(shopItem.tip))
            {
                tipLabel.text = shopItem.tip;
            }

            costNumLabel.text = shopItem.rmbYuan;
            addNumLabel.text = "X" + shopItem.number;
            nameLabel.text = shopItem.name;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("Shop gas item upadte error!" + e.Message);
        }
    }

    /// <summary>
    /// 购买点击
    /// </summary>
    /// <param name="go"></param>
    public void BuyClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        String tipTemplate = TextAssetRead.GetStringByKey("Shop_Buy_GiftCard");
        // Arguments are the price text and the card name; the formatted text is only passed on in
        // the week card branch.
        String tipContent = String.Format(tipTemplate, shopItem.rmbYuan, shopItem.name);

        switch (giftCardType)
        {
            case GiftCardType.MonthCard:
                // The payment point is recorded before either branch, so it is also set when the
                // month card panel opens.
                PayConstants.CurrentPoint = PayConstants.Point.Shop_Buy_MonthCard;
                break;
            case GiftCardType.WeekCard:
                PayConstants.CurrentPoint = PayConstants.Point.Shop_Buy_WeekCard;
                break;
            default:
                break;
        }

        if (GiftCardType.WeekCard == giftCardType)
        {
            PayMessager.instance.ShowFeeDialog(shopItem.rmb, tipContent);
            // The success handler is attached after the dialog opens and replaces any earlier
            // handler.
            PayMessager.instance.paySuccess = PayGiftCardSuccess;
        }
        else if (GiftCardType.MonthCard == giftCardType)
        {
            GaragePanels.instance.panelShop.Hide();
            GaragePanels.instance.panelMonthCard.Show();
        }
    }

    public void PayGiftCardSuccess(PayMessager.PayResult result)
    {
        // The week card purchase is completed through the same garage handler, with this card's
        // info and the payment result.
        GarageButtons.MainMonthCardSuccess(shopItem, result);
    }
}
