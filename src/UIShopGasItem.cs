/*
 * Gas pack bought with diamonds. Start sets the icon once; Update rewrites the tip, cost and
 * amount every frame. BuyClick blocks when gas is full, redirects to the diamond tab when diamonds
 * are short, and otherwise opens a confirmation box. The box's OK runs BuyConfirmClick, which
 * counts the purchase, closes the box and swaps diamonds for gas.
 */
using UnityEngine;
using System;

public class UIShopGasItem : MonoBehaviour {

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

    /// <summary>
    /// tip对象
    /// </summary>
    public GameObject tipObject;

    /// <summary>
    /// 加油图标
    /// </summary>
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
        // The icon is chosen once; later changes to shopItem.id are not reflected.
        iconSprite.spriteName = GetSpriteById(shopItem.id);
    }

    void Update()
    {
        // A missing shopItem logs a warning on every frame.
        if (null == shopItem)
        {
            RaceDebug.LogWarning("ShopGasItem ShopItem is null!");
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

            // Here rmb is the diamond cost, shown as a plain number.
            costNumLabel.text = shopItem.rmb.ToString();
            addNumLabel.text = "X" + shopItem.totalNumber;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("Shop gas item upadte error!" + e.Message);
        }
    }

    /// <summary>
    /// 购买点击时间
    /// </summary>
    /// <param name="go"></param>
    public void BuyClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        // Full gas stops the purchase before any currency check.
        if (DataManager.getUserData().gasIsMax)
        {
            GaragePanels.instance.ToastKey("Shop_Gas_Max");
            return;
        }

        if (!DataManager.IsEnoughDiamond(shopItem.rmb))
        {
            GaragePanels.instance.ToastKey("Pay_Not_Enough_Diamond1");

            GaragePanels.instance.panelShop.ShowTab(AwardType.Diamond);

            // Effects are switched off about one frame later (0.016 s), after ShowTab has run.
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
            String changeTemplate = TextAssetRead.GetStringByKey("Shop_Change_Gas");
            // Template arguments are the diamond cost and the gas amount.
            messageBox.content = String.Format(changeTemplate, shopItem.rmb, shopItem.totalNumber);
            messageBox.Show();
            // The OK handler is attached after Show, replacing whatever handler the shared box had
            // before.
            messageBox.SetOkClick(BuyConfirmClick);
        }

    }

    private void AllEffectStateDelay()
    {
        UIEffectManager.SetAllEffectState(false);
    }

    public void BuyConfirmClick(GameObject go)
    {
        //购买成功加油购买Toast提示展示次数+1
        PanelShop.tipByGas++;

        GaragePanels.instance.messageBox.Close();
        // Diamonds are subtracted before gas is added; DataManager.IsEnoughDiamond was checked
        // only when BuyClick ran.
        DataManager.SubDiamond(shopItem.rmb, true);
        DataManager.AddGas(shopItem.totalNumber, true);
    }

    /// <summary>
    /// Ids 3 and 4 share "Gas3"; any id outside 1–6 falls back to "Gas5".
    /// </summary>
    private string GetSpriteById(int id)
    {
        string spriteName = "Gas5";

        switch (id)
        {
            case 1:
                spriteName = "Gas1";
                break;
            case 2:
                spriteName = "Gas2";
                break;
            case 3:
                spriteName = "Gas3";
                break;
            case 4:
                spriteName = "Gas3";
                break;
            case 5:
                spriteName = "Gas4";
                break;
            case 6:
                spriteName = "Gas5";
                break;
        }
        return spriteName;
    }
}
