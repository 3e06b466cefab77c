/*
 * Shows the current gift's tip and one GiftAwardItem per award in a grid, and handles buying it
 * through PayMessager for RMB or through GarageButtons otherwise. While enabled, it pauses UI
 * state and keeps UI effects off, switching them off again every tenth frame. Disabling resumes
 * both. Closing hides the panel first and then calls closeNotify.
 */
using System;
using UnityEngine;

public class PanelFirstGift : MonoBehaviour
{
	public delegate void CloseNotify ();
	public GameObject buyButton;
	public GameObject closeButton;	
	
	public UILabel tipLabel;
	public UILabel awardLabel;
	
	public CloseNotify closeNotify;  

	public GameObject grid;
	void Awake ()
	{
		try {
			UIEventListener.Get (buyButton).onClick = BuyClick;
			UIEventListener.Get (closeButton).onClick = CloseClick;
		} catch (Exception exp) {
			RaceDebug.LogWarning ("InitEventListener error!" + exp.StackTrace);	
		}
	}
	
	void OnEnable ()
	{
		UIStateManager.Pause ();
		UIEffectManager.SetAllEffectState (false);
	}
	
	void OnDisable ()
	{
		UIStateManager.Resume ();
		UIEffectManager.SetAllEffectState (true);
	}

	void Update ()
	{
		// Goes on only when the frame count is a multiple of 10, such as frames 10, 20 or 30,
		// which limits how often effects are switched off.
		if (Time.frameCount % 10 != 0) {
			return;	
		}
		UIEffectManager.SetAllEffectState (false);
		
	}
	
	public void Hide ()
	{
		gameObject.SetActive (false);	
	}

	public void Show ()
	{
		gameObject.SetActive (true);
		GiftInfo giftInfo = GiftDataManager.GetCurrentGift ();
		if (giftInfo == null) {
			RaceDebug.LogWarning ("GiftInfo is null! ");
			return;	
		}
		tipLabel.text = giftInfo.tip;
		

		GameObject giftAwardPrefab = Resources.Load<GameObject> ("Prefab/UI/GiftAwardItem");
		for (int i = 0; i < grid.transform.childCount; i++) {
			GameObject child = grid.transform.GetChild (i).gameObject;
			Destroy (child);	
		}
		foreach (AwardItem awardItem in giftInfo.awards) {
			GameObject childGO = NGUITools.AddChild (grid, giftAwardPrefab);			
			GiftAwardItem item = childGO.GetComponent<GiftAwardItem> ();
			item.awardItem = awardItem;
			item.Init ();
		}
		// Enabled after the new items are added, so the grid can arrange them.
		grid.GetComponent<UIGrid> ().enabled = true;
		
	}

	void BuyClick (GameObject go)
	{
		GiftInfo giftInfo = GiftDataManager.GetCurrentGift ();
		if (giftInfo == null) {
			RaceDebug.LogWarning ("GiftInfo is null! ");
			return;	
		}
		if (giftInfo.costType == AwardType.RMB) {	
			PayMessager.instance.paySuccess = new PayMessager.PayNotify (GarageButtons.instance.BuyGiftSuccess);
			PayMessager.instance.CallFee (giftInfo.costNumber);
		} else if (GarageButtons.instance.IsEnoughAndSubAndShow (giftInfo.costNumber, giftInfo.costType)) {
			GarageButtons.instance.BuyGiftSuccess (null);
		}
	}

	void CloseClick (GameObject go)
	{
		Hide ();
		if (closeNotify != null) {
			closeNotify ();	
		}
	}
}
