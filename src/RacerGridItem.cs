/*
 * Drives one racer card in a garage list. Start fills the card once from racerItem, and an id of
 * -1 turns the card into a placeholder. Update refreshes the selected tag and the level bar. Card
 * clicks either select an owned racer or start the buy flow. Each branch of that flow registers
 * BuyRacerYes, which deducts the price and marks the racer owned. OwnRacerItem is a serialized
 * owned-racer record that compares equal by id.
 */
using System;
using UnityEngine;

public class RacerGridItem : MonoBehaviour
{

	public UIButton choicedBtn;
	public UISprite bg;
	public UILabel name;
	public UISprite racerSp;
	public UIButton buyButton;
	public UIButton upDateButton;
	public UILabel desc;
	public UILabel maxLevel;
	public UISprite buyType;
	public UILabel buyCost;
	public UILabel level;
	public GameObject moreRacer;
	public GameObject choicedTag;
	public UILabel upDateLabel;
	public UISprite slider;
	public UILabel powerLabel;


	public UserPowerUp testPower;

	[HideInInspector]
	public RacerItem racerItem;
	[HideInInspector]
	public PanelRacer panelRacer;
	void Awake()
	{
		// Runs in Awake so the listeners are in place before Start shapes the card.
		InitEventListener ();
	}
	// Use this for initialization
	void Start ()
	{
	
		// An id of -1 makes a "more racers" placeholder and returns before any price, level or
		// power setup.
		if (racerItem.id == -1) {
			name.gameObject.SetActive (false);
			buyButton.gameObject.SetActive (false);
			upDateButton.gameObject.SetActive (false);
			racerSp.spriteName = "Racer_0";
			level.gameObject.SetActive (false);
			moreRacer.SetActive (true);
			return;
		}
		name.text = RacerDataManager.GetRacerNameById (racerItem.id);
		// The sprite name comes from the id, so id 3 gives "Racer_3".
		racerSp.spriteName = "Racer_" + racerItem.id;

		if (racerItem.isHave) {
			buyButton.gameObject.SetActive (false);
			upDateButton.gameObject.SetActive (true);
		} else {
			buyButton.gameObject.SetActive (true);
			upDateButton.gameObject.SetActive (false);
		}
		maxLevel.text = string.Format (TextAssetRead.GetStringByKey ("RacerMaxLevelLabel"), racerItem.maxLevel);
		level.text = "V" + racerItem.level;


		buyCost.text = racerItem.price.number.ToString ();
		// Only Diamond and Gold set an icon. Any other type leaves the sprite as it was.
		switch (racerItem.price.type) {
		case AwardType.Diamond:
			buyType.spriteName = "IconDiamond";
			break;
		case AwardType.Gold:
			buyType.spriteName = "IconGold";
			break;
		}
		//Power

		powerLabel.text = TextAssetRead.GetStringByKey ("RacerPower_" + racerItem.id) + maxLevel.text;
		testPower = racerItem.RacerPower;

	}

	void Update ()
	{
		// Refreshes only on every 15th frame.
		if ((Time.frameCount % 15) != 0) {
			return;
		}
		// Skips the placeholder (-1) and id 0.
		if (racerItem.id < 1) {
			return;
		}

		if (RacerDataManager.GetCurrentRacer ().id == racerItem.id) {
			choicedTag.gameObject.SetActive (true);
		} else {
			choicedTag.gameObject.SetActive (false);
		}

		if (racerItem.level == racerItem.maxLevel) {
			upDateLabel.text = "MAX";
		}
		// 1f forces float division, so level 3 of max 5 gives a fill of 0.6.
		slider.fillAmount = 1f * racerItem.level / racerItem.maxLevel;


	}



	void InitEventListener ()
	{
		// If one assignment throws, the rest are skipped and only a warning is logged.
		try {
			UIEventListener.Get (buyButton.gameObject).onClick = BuyRacerClick;
			UIEventListener.Get (upDateButton.gameObject).onClick = UpDateClick;
			UIEventListener.Get (choicedBtn.gameObject).onClick = BgClick;
			choicedTag.gameObject.SetActive(false);
		} catch (Exception e) {
			RaceDebug.LogWarning ("Init EventListener error" + e.Message);
		}
	}

	void BgClick (GameObject go)
	{
		UIAudioManager.PlaySoundEffect (UISoundEffectType.S_BUTTON_CLICK);

		if (racerItem.id < 1) {
			return;
		}
		// A click on an unowned racer's card goes to the buy flow instead of selecting it.
		if (racerItem.isHave) {
			RacerDataManager.SetCurrentRacer (racerItem.id);
		} else {
			// Null is fine because BuyRacerClick never reads its argument.
			BuyRacerClick (null);
		}
	}

	void UpDateClick (GameObject go)
	{
		UIAudioManager.PlaySoundEffect (UISoundEffectType.S_BUTTON_CLICK);
		panelRacer.ShowUpdatePanel (racerItem);

		// Opening the upgrade panel also makes this racer the current one.
		RacerDataManager.SetCurrentRacer (racerItem.id);
	}

	void BuyRacerClick (GameObject go)
	{
		UIAudioManager.PlaySoundEffect (UISoundEffectType.S_BUTTON_CLICK);
		
		// The pay point and tips are set before branching, so whichever dialog opens can read
		// them.
		PayConstants.CurrentPoint = PayConstants.Point.Racer_Buy;
		AddEndTip ();
		// The racer has a fee and the player lacks the currency, so the diamond recharge matching
		// showFee opens. A successful pay or exchange then calls BuyRacerYes.
		if (racerItem.showFee > 0 && !DataManager.IsEnough (racerItem.price.number, racerItem.price.type)) {
			ShopItem item = ShopDataManager.GetDiaItemByRmb (racerItem.showFee);
			GarageButtons.instance.ShowRechargeDiamond (item);
			UIPayEvent.BuyRacerNotify = BuyRacerYes;
			ChangeMessageBox.ChangeSuccessNotify =BuyRacerYes ;
		} else if (GarageButtons.instance.IsEnoughAndShow (racerItem.price.number, racerItem.price.type)) {
			MessageBox box = GaragePanels.instance.messageBox;
			box.okButtonTxt = TextAssetRead.GetStringByKey ("Sure");
			string value = TextAssetRead.GetStringByKey ("Racer_Buy_Tips");
			string needResource = racerItem.price.number + " " + SpriteInfo.GetAwardName (racerItem.price.type);
			// The tip gets the cost as "count name" first, then the racer name.
			box.content = string.Format (value, needResource, name.text);
			box.Show (true);
			box.SetSureNotify (BuyRacerYes);

		} else {
			// The callbacks are still registered, so a later pay or exchange completes the
			// purchase.
			UIPayEvent.BuyRacerNotify = BuyRacerYes;
			ChangeMessageBox.ChangeSuccessNotify = BuyRacerYes;
		}

	}

	void BuyRacerYes ()
	{
		if(racerItem.price.type==AwardType.Gold)
		{
			// Gold prices go through ChangeGoldByCost before the deduction.
			ShopDataManager.ChangeGoldByCost(racerItem.price.number);
		}
		// The card switches to owned, and the racer is added at level 0, only when SubNumber
		// succeeds.
		if (DataManager.SubNumber (racerItem.price.number, racerItem.price.type)) {
			buyButton.gameObject.SetActive (false);
			upDateButton.gameObject.SetActive (true);
			RacerDataManager.AddAndUpdateOwnRacerList (racerItem.id, 0);
			string value = string.Format (TextAssetRead.GetStringByKey ("Racer_BuySucess"), name.text);
			GaragePanels.instance.Toast (value);	
			racerItem.isHave = true;
			UserTaskData.AddRacerNum();
		}
		// Cleared whether or not the purchase went through.
		UIPayEvent.BuyRacerNotify = null;
	}

	void BuyRacerClose ()
	{
		GaragePanels.instance.messageBox.Close ();
	}
	
	public void AddEndTip ()
	{
		//添加不足时输出的信息
		if (racerItem.price.type == AwardType.Diamond) {
			// The pay tip is set only if this item's diamonds plus the user's diamonds cover the
			// price.
			ShopItem item = ShopDataManager.GetAdapterDiaItem (racerItem.price.number);
			if (item != null && item.totalNumber + DataManager.getUserData ().DiamondNumber >= racerItem.price.number)
				PayMessageBox.forTip = TextAssetRead.GetStringByKey ("Shop_Change_For",racerItem.name);
		} else if (racerItem.price.type == AwardType.Gold) {
			if (ShopDataManager.CanChangeGoldByRecharge (racerItem.price.number)) {
				PayMessageBox.forTip = TextAssetRead.GetStringByKey ("Shop_Change_For",racerItem.name);
			}
			// Set for any gold price, whether or not a recharge could cover it.
			ChangeMessageBox.changeForTip = TextAssetRead.GetStringByKey ("Shop_Change_For",racerItem.name);
		}
	}
}

public class OwnRacerItem : DataModel<OwnRacerItem>
{
	public int id;
	public int level;

	/// <summary>
	/// Looked up again on each access and left out of JSON.
	/// </summary>
	[LitJson.JsonIgnore]
	public RacerItem racerItem{ get { return RacerDataManager.getRacerById (id);} }


	/// <summary>
	/// Only id is compared, so two records with different levels are equal.
	/// </summary>
	public override bool Equals (object obj)
	{
		if (obj is OwnRacerItem)
			return this.id == (obj as OwnRacerItem).id;
		return false;
	}
}
