/*
 * Shows the current gift from GiftDataManager with its tip, a text list of its awards and one
 * GiftAwardItem per award in a grid, and handles buying it. While the panel is enabled, UI state
 * is paused and UI effects are kept off, and Update switches them off again every frame. Disabling
 * the panel resumes both. RMB purchases go through PayMessager, and other costs go through
 * GarageButtons.
 */
using System;
using UnityEngine;

public class PanelAboveGift : MonoBehaviour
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

	void Update ()
	{
		// Runs every frame, so effects that get switched back on while the panel is open are
		// turned off again.
		UIEffectManager.SetAllEffectState (false);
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
		
		string awardString = string.Empty;
		foreach (AwardItem awardItem in giftInfo.awards) {
			// Builds one line per award, number then type name, so number 100 with type name
			// "Gold" adds "100Gold" and a newline.
			awardString += awardItem.number + awardItem.getTypeName + "\n";	
		}
		awardLabel.text = awardString;	
		
		GameObject giftAwardPrefab = Resources.Load<GameObject> ("Prefab/UI/GiftAwardItem");
		for (int i = 0; i < grid.transform.childCount; i++) {
			GameObject child = grid.transform.GetChild (i).gameObject;
			// Destroy is deferred to the end of the frame, so childCount stays the same while this
			// loop runs.
			Destroy (child);	
		}
		foreach (AwardItem awardItem in giftInfo.awards) {
			GameObject childGO = NGUITools.AddChild (grid, giftAwardPrefab);			
			GiftAwardItem item = childGO.GetComponent<GiftAwardItem> ();
			item.awardItem = awardItem;
			item.Init ();
		}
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
			// BuyGiftSuccess is registered as the pay callback before the fee call, so it is the
			// handler that runs when the payment succeeds.
			PayMessager.instance.paySuccess = new PayMessager.PayNotify (GarageButtons.instance.BuyGiftSuccess);
			PayMessager.instance.CallFee (giftInfo.costNumber);
		} else if (GarageButtons.instance.IsEnoughAndSubAndShow (giftInfo.costNumber, giftInfo.costType)) {
			GarageButtons.instance.BuyGiftSuccess (null);
		}
	}

	void CloseClick (GameObject go)
	{
		if (closeNotify != null) {
			closeNotify ();	
		}
		Hide ();
	}
}
