/*
 * Gold pack bought with diamonds, following the same flow as the gas item but without a capacity
 * check. Start sets the icon; Update rewrites the tip, cost and amount every frame. BuyClick
 * redirects to the diamond tab when diamonds are short, and otherwise opens a confirmation box
 * whose OK trades diamonds for gold.
 */
using UnityEngine;
using System;

public class UIShopGoldItem : MonoBehaviour
{

    /// <summary>
    /// 花费的数量
    /// </summary>
    public UILabel costNumLabel;

    /// <summary>
    /// 添加的数量
    /// </summary>
    public UILabel addNumLabel;

    /// <summary>
    /// tip内容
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
    /// 热门
    /// </summary>
    public UISprite hotSprite;

    /// <summary>
    /// 比例
    /// </summary>
    public UISprite scaleSprite;

    public GameObject tipObject;

    public UISprite iconSprite;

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
        // The icon is chosen once from shopItem.id.
        iconSprite.spriteName = GetSpriteById(shopItem.id);
    }

    void Update()
    {
        // A missing shopItem logs a warning on every frame.
        if (null == shopItem)
        {
            RaceDebug.LogWarning("ShopGoldItem ShopItem is null!");
            return;
        }
        try
        {
            if (null != tipObject)
            {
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
            // The cost label shows rmb, which here is the diamond price.
            costNumLabel.text = shopItem.rmb.ToString();
            addNumLabel.text = "X" + shopItem.totalNumber;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("Shop gas item upadte error!" + e.Message);
        }
    }

    public void BuyClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        // When diamonds are short, the shop switches to the diamond tab before the toast is shown.
        if (!DataManager.IsEnoughDiamond(shopItem.rmb))
        {
            GaragePanels.instance.panelShop.ShowTab(AwardType.Diamond);
            GaragePanels.instance.ToastKey("Pay_Not_Enough_Diamond1");
            // Effects are switched off about one frame later (0.016 s), after the tab switch.
            Invoke("AllEffectStateDelay", 0.016f);
            return;
        }

        MessageBox messageBox = GaragePanels.instance.messageBox;
        if (null == messageBox)
        {
            RaceDebug.LogWarning("MessageBox is null!");
            return;
        }
        else
        {
            // Template arguments are the diamond cost and the gold amount.
            String changeTemplate = TextAssetRead.GetStringByKey("Shop_Change_Gold");
            messageBox.content = String.Format(changeTemplate, shopItem.rmb, shopItem.totalNumber);
            messageBox.Show();
            messageBox.SetOkClick(BuyConfirmClick);
        }
    }

    private void AllEffectStateDelay()
    {
        UIEffectManager.SetAllEffectState(false);
    }

    public void BuyConfirmClick(GameObject go)
    {
        //购买成功金币购买Toast提示展示次数+1
        PanelShop.tipByGold++;
        // The box is closed before the balances change; diamonds are subtracted and then gold is
        // added.
        GaragePanels.instance.messageBox.Close();
        DataManager.SubDiamond(shopItem.rmb, true);
        DataManager.AddGold(shopItem.totalNumber, true);
    }

    /// <summary>
    /// Ids 3 and 4 share "Gold3"; any id outside 1–6, for example 0, falls back to "Gold5".
    /// </summary>
    private string GetSpriteById(int id)
    {
        string spriteName = "Gold5";

        switch (id)
        {
            case 1:
                spriteName = "Gold1";
                break;
            case 2:
                spriteName = "Gold2";
                break;
            case 3:
                spriteName = "Gold3";
                break;
            case 4:
                spriteName = "Gold3";
                break;
            case 5:
                spriteName = "Gold4";
                break;
            case 6:
                spriteName = "Gold5";
                break;
        }
        return spriteName;
    }
}
