/*
 * A month-card purchase popup. Awake wires the buy and close clicks. Show makes the panel visible,
 * scales it in, fills the three tip labels from the month gift card info and enables or disables
 * buying based on the card already held. While the panel is enabled, UI state is paused and
 * effects are off. A purchase ends in GarageButtons.PayGiftCardSuccess, either as the pay callback
 * or as a direct call.
 */
using System;
using UnityEngine;
using race.cfg;

public class PanelMonthCard : MonoBehaviour
{
	public UIButton buyButton; 
	public UILabel buyLabel;
	public GameObject closeButton;
	public UILabel tipLabel;
	public UILabel tipLabel1;
	public UILabel tipLabel2;
	
	public CloseHandler CloseNotify;

	private void Awake()
	{
		try
		{
			UIEventListener.Get(buyButton.gameObject).onClick = this.BuyClick;
			UIEventListener.Get(closeButton).onClick = this.CloseClick;
		}
		catch(Exception e)
		{
			RaceDebug.LogWarning("InitEventListener error!"+e.StackTrace);
		}
	}
	
	private void OnEnable()
	{
		UIStateManager.Pause();
		UIEffectManager.SetAllEffectState(false);
	}
	
	private void OnDisable()
	{
		UIStateManager.Resume();
		UIEffectManager.SetAllEffectState(true);
	}
	
	private void Update()
	{
		// Acts only on frames divisible by 10 (frame 30 but not 31), so effects turned back on
		// elsewhere while the panel is open are switched off again within ten frames.
		if(Time.frameCount%10!=0) return;
		UIEffectManager.SetAllEffectState(false);
	}
	
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
	
	private void ScaleFinish()
	{
        this.gameObject.SetActive(false);
	}
	
	public void Show()
	{
		this.gameObject.SetActive(true);
		// Grows the panel from zero to full size over half a second each time it is shown.
		TweenScale tween = UITweener.Begin<TweenScale>(this.gameObject,0.5f);
        tween.ResetToBeginning();
		tween.from = Vector3.zero;
		tween.to = Vector3.one;
		
		GiftCardInfo giftInfo = ShopDataManager.GetMonGiftCard();
		this.tipLabel.text = giftInfo.tip;
		this.tipLabel1.text = giftInfo.tip1;
		this.tipLabel2.text = giftInfo.tip2;
		this.buyLabel.text = TextAssetRead.GetStringByKey("Shop_Buy");
		// Buying is allowed when no card is held or the held card is over; an active card disables
		// the button and shows the bought text.
		if( ShopDataManager.giftCard == null)
		{
			this.buyButton.SetState(UIButtonColor.State.Normal,true);
		}
		else if(ShopDataManager.giftCard.isOver)
		{
			this.buyButton.SetState(UIButtonColor.State.Normal,true);
		}
		else
		{
			this.buyButton.SetState(UIButtonColor.State.Disabled,true);
			buyLabel.text = TextAssetRead.GetStringByKey("Buyed");
		}
		
	}


    
	
	private void BuyClick(GameObject go)
	{
		GiftCardInfo giftInfo = ShopDataManager.GetMonGiftCard();
		if(giftInfo == null)
		{
			RaceDebug.LogWarning("BuyMonthCardClick error GiftCardInfo is null!");
			return;		
		}
		
		string tip = TextAssetRead.GetStringByKey("Shop_Buy_GiftCard");
		tip = string.Format(tip,giftInfo.rmbYuan,giftInfo.name);
        if (giftInfo.costType == AwardType.RMB)
        {
            // The success callback is set before CallFee so the payment result is routed to the
            // garage handler.
            PayMessager.instance.paySuccess = new PayMessager.PayNotify(GarageButtons.instance.PayGiftCardSuccess);
            PayMessager.instance.CallFee(PayConstants.CurrentPoint, giftInfo.rmb);
        }
        else
        {
            // Non-RMB costs complete immediately, but only when the check-and-deduct call returns
            // true.
            if (GarageButtons.instance.IsEnoughAndSubAndShow(giftInfo.rmb, giftInfo.costType))
            {
                GarageButtons.instance.PayGiftCardSuccess(null);
            }
        }
	}

	private void CloseClick(GameObject go)
	{
		Hide();
		if(this.CloseNotify != null)
			CloseNotify();
	}
	
	public delegate void CloseHandler();
}
