/*
 * Runs the garage screen for one car: it shows that car's stats, lets the player step to other
 * cars, pick one of four stats to upgrade, pay for an upgrade and buy a locked car. Each refresh
 * goes through RefreshAll, which redraws stats, price, level and stars from mCarItem and the
 * currently toggled stat button. The stat bars are animated by InvokeRepeating callbacks that
 * share one step counter. Car purchases go through ShowBuyCar, which either opens a confirm box
 * wired to the parameterless UnlockClick or leaves UnlockCar and UnlockClick registered as static
 * pay callbacks.
 */
using System;
using UnityEngine;

public class PanelGarage : MonoBehaviour
{
    public UILabel accNum;
    public UILabel accNumNext;
    public UILabel maxSpeedNum;
    public UILabel maxSpeedNumNext;
    public UILabel ecoGasNum;
    public UILabel ecoGasNumNext;
    public UILabel weightNum;
    public UILabel weightNumNext;

    public UISlider accSlider;
    public UISlider maxSpeedSlider;
    public UISlider ecoGasSlider;
    public UISlider weightSlider;

    public xlCarUpgradeSprite accAddSlider;
    public xlCarUpgradeSprite maxSpeedAddSlider;
    public xlCarUpgradeSprite ecoGasAddSlider;
    public xlCarUpgradeSprite weightAddSlider;

    public UISprite costIcon;
    public UILabel costNumber;
    public UILabel carLevelTitle;

    public UILabel refitTitle;
    public UISprite bigRefitIcon;

    public UIButton maxSpeedBtn;
    public UIButton accelSpeedBtn;
    public UIButton weightBtn;
    public UIButton gasBtn;

    public UILabel carName;
    public UILabel carDesc;

    public GameObject buyBtn;
    public UILabel buyLabel;


    public GameObject leftButton;
    public GameObject rightButton;

    public GameObject returnButton;

    public GameObject lockIcon;

    public TweenPosition bottomAnim;

    public AnimationCurve upgradeAnimCurve;

    /// <summary>
    /// The car being displayed, taken from the data manager's look car; almost every method reads
    /// it without a null check.
    /// </summary>
    private CarItem mCarItem;

    /// <summary>
    /// Step counter shared by every bar animation; each Play method resets it to 0, so starting one
    /// animation while another is running restarts the shared count.
    /// </summary>
    private int playSliderCount;

    /// <summary>
    /// Number of animation steps; at one step per 0.02 s a full bar fill takes about 60 × 0.02 =
    /// 1.2 s.
    /// </summary>
    private float maxCount = 60;
    // Use this for initialization
    void Awake(){
        // All registrations sit in one try, so an exception from any one of them (for example a
        // missing button reference) skips the ones after it and is only logged.
        try {
            UIEventListener.Get (accelSpeedBtn.gameObject).onClick = RefitClickAccel;
            UIEventListener.Get (maxSpeedBtn.gameObject).onClick = RefitClickMaxSpeed;
            UIEventListener.Get (gasBtn.gameObject).onClick = RefitClickEcoGas;
            UIEventListener.Get (weightBtn.gameObject).onClick = RefitClickWeight;

            UIEventListener.Get (leftButton).onClick = LeftClick;
            UIEventListener.Get (rightButton).onClick = RightClick;
            UIEventListener.Get (buyBtn).onClick = UnlockClick;
            UIEventListener.Get (lockIcon).onClick = UnlockClick;
            UIEventListener.Get (returnButton).onClick = ReturnClick;
        } catch (Exception e) {
            RaceDebug.LogWarning (e.Message + "\n" + e.StackTrace);
        }
    }

    void OnEnable(){
        // Registers Hide with the shop panel so closing the shop can hide this panel, then replays
        // the bottom slide-in tween from its start on every enable.
        GaragePanels.instance.panelShop.SetCloseNotify (2, Hide);
        bottomAnim.ResetToBeginning ();
        bottomAnim.PlayForward ();
    }

    void OnDisable(){
        // Drops any UnlockCar callback that ShowBuyCar left registered, so a purchase completed
        // after this panel is gone does not unlock a car through it.
        UIPayEvent.BuyCarNotify = null;
    }

    public bool IsShow(){
        return gameObject.activeSelf;
    }

    public void Show(){
        gameObject.SetActive (true);
        GaragePanels.instance.HidePanels();
        mCarItem = DataManager.GetLookCarItem ();
        RefreshAll ();
        PlaySliderAnim();
    }

    /// <summary>
    /// Same as Show but leaves the other garage panels as they are.
    /// </summary>
    public void ShowUseCar(){
        gameObject.SetActive (true);
        mCarItem = DataManager.GetLookCarItem ();
        RefreshAll ();
        PlaySliderAnim();
    }

    public void Hide(){
        gameObject.SetActive (false);
    }

    public void RefreshAll(){
        SetInfoData();
        SetBuyButton ();
        SetCarLevel ();
        SetCarStar();
    }

    public void SetInfoData() {
        try {
            if (mCarItem == null) {
                RaceDebug.LogWarning ("mCarItem is null!");
                return;
            }
            // The lock icon tracks the unlock flag: shown while the car is locked, hidden once it
            // is unlocked.
            if (mCarItem.isUnlock) {
                if (lockIcon) {
                    lockIcon.SetActive (false);
                }
            } else {
                if (lockIcon) {
                    lockIcon.SetActive (true);
                }
            }
            // The "R" round-trip format prints each shown value with enough digits to parse back
            // to the same number.
            accNum.text = mCarItem.curAccel.showVal.ToString ("R");
            maxSpeedNum.text = mCarItem.curMaxSpeed.showVal.ToString ("R");
            ecoGasNum.text = mCarItem.curEcoGas.showVal.ToString ("R");
            weightNum.text = mCarItem.curWeight.showVal.ToString ("R");
            carName.text = mCarItem.name;
            carDesc.text = mCarItem.type;
            carLevelTitle.text = mCarItem.level;

            // The first toggled button in the order max speed, acceleration, weight, eco gas
            // decides which stat is shown as selected; the same order is repeated in SetBuyButton
            // and SetCarStar so all three stay on one stat.
            if (xlNGUITools.GetButtonToggle (maxSpeedBtn)) {
                SetAddNumber (2);
                SetRefitTitle (maxSpeedBtn);
                SetBigRefitIcon ("BigRefitIcon01");
                ChangeBarForce (maxSpeedSlider);
            } else if (xlNGUITools.GetButtonToggle (accelSpeedBtn)) {
                SetAddNumber (1);
                SetRefitTitle (accelSpeedBtn);
                SetBigRefitIcon ("BigRefitIcon02");
                ChangeBarForce (accSlider);
            } else if (xlNGUITools.GetButtonToggle (weightBtn)) {
                SetAddNumber (4);
                SetRefitTitle (weightBtn);
                SetBigRefitIcon ("BigRefitIcon03");
                ChangeBarForce (weightSlider);
            } else if (xlNGUITools.GetButtonToggle (gasBtn)) {
                SetAddNumber (3);
                SetRefitTitle (gasBtn);
                SetBigRefitIcon ("BigRefitIcon04");
                ChangeBarForce (ecoGasSlider);
            }
        } catch (Exception e) {
            RaceDebug.LogWarning (e.Message + "\n" + e.StackTrace);
        }
    }

    private void ChangeBarForce(UISlider slider){
        // Every bar is reset to the normal sprite before the chosen one is marked, so exactly one
        // bar shows the highlighted sprite.
        xlCarUpgradeSprite temp = maxSpeedSlider.GetComponentInChildren<xlCarUpgradeSprite> ();
        if (temp != null) {
            temp.spriteName = "RefitBar01";
        }
        temp = accSlider.GetComponentInChildren<xlCarUpgradeSprite> ();
        if (temp != null) {
            temp.spriteName = "RefitBar01";
        }
        temp = weightSlider.GetComponentInChildren<xlCarUpgradeSprite> ();
        if (temp != null) {
            temp.spriteName = "RefitBar01";
        }
        temp = ecoGasSlider.GetComponentInChildren<xlCarUpgradeSprite> ();
        if (temp != null) {
            temp.spriteName = "RefitBar01";
        }
        temp = slider.GetComponentInChildren<xlCarUpgradeSprite> ();
        if (temp != null) {
            temp.spriteName = "RefitBar02";
        }
    }

    private void SetBigRefitIcon(string name){
        if (bigRefitIcon != null) {
            bigRefitIcon.spriteName = name;
            bigRefitIcon.MakePixelPerfect ();
        }
    }

    private void SetAddNumber(int i){
        // Index mapping used here and in RefitClick: 1 acceleration, 2 max speed, 3 eco gas, 4
        // weight; only the matching preview label stays visible.
        NGUITools.SetActive (accNumNext.gameObject, i == 1 ? true : false);
        NGUITools.SetActive (maxSpeedNumNext.gameObject, i == 2 ? true : false);
        NGUITools.SetActive (ecoGasNumNext.gameObject, i == 3 ? true : false);
        NGUITools.SetActive (weightNumNext.gameObject, i == 4 ? true : false);

        // A null next refit means the stat is at its top level, so the label reads MAX and the
        // method returns early, skipping the SetMiddleValue calls at the end.
        if (i == 1) {
            NGUITools.SetActive (accNumNext.gameObject,true);
            if(mCarItem.nextAccelRefit == null){
                accNumNext.text = "MAX";
                return;
            }else{
                // The label shows the gain from the next level, for example next 12.5 minus
                // current 10 gives "+2.5"; a difference of 0 prints "0" and a negative one such as
                // -1.25 keeps its own minus sign.
                double valNum = mCarItem.nextAccelRefit.showVal - mCarItem.curAccel.showVal;
                accNumNext.text = valNum > 0 ? ("+" + valNum.ToString("0.##")) : valNum.ToString("0.##");
            }

        } else if (i == 2) {
            NGUITools.SetActive (maxSpeedNumNext.gameObject,true);
            if(mCarItem.nextMaxSpeedRefit == null){
                maxSpeedNumNext.text = "MAX";
                return;
            }else{
                double valNum = mCarItem.nextMaxSpeedRefit.showVal - mCarItem.curMaxSpeed.showVal;
                maxSpeedNumNext.text = valNum > 0 ? ("+" + valNum.ToString("0.##")) : valNum.ToString("0.##");
            }

        } else if (i == 3) {
            NGUITools.SetActive (ecoGasNumNext.gameObject,true);
            if(mCarItem.nextEcoGasRefit == null){
                ecoGasNumNext.text = "MAX";
                return;
            }else{
                double valNum = mCarItem.nextEcoGasRefit.showVal - mCarItem.curEcoGas.showVal;
                ecoGasNumNext.text = valNum > 0 ? ("+" + valNum.ToString("0.##")) : valNum.ToString("0.##");
            }

        } else if (i == 4) {
            if(mCarItem.nextWeightRefit == null){
                weightNumNext.text = "MAX";
                return;
            }else{
                NGUITools.SetActive (weightNumNext.gameObject,true);
                double valNum = mCarItem.nextWeightRefit.showVal - mCarItem.curWeight.showVal;
                weightNumNext.text = valNum > 0 ? ("+" + valNum.ToString("0.##")) : valNum.ToString("0.##");
            }

        }

        // Each call passes a null refit, so all four secondary bars are hidden here.
        SetMiddleValue (accAddSlider, null);
        SetMiddleValue (maxSpeedAddSlider, null);
        SetMiddleValue (ecoGasAddSlider, null);
        SetMiddleValue (weightAddSlider, null);
    }

    public void SetMiddleValue(xlCarUpgradeSprite slider, CarRefit refit) {
        // With a refit the secondary bar is set to its bar value and shown; with null it is only
        // hidden and its value is left as it was.
        bool state = false;
        if (refit != null) {
            state = true;
            slider.value = (float)refit.barVal;
        }
        NGUITools.SetActive (slider.gameObject, state);
        slider.MarkAsChanged ();
    }

    public void SetCarLevel(){
        int unlockCount = CarDataManager.GetUnlockByLevel(mCarItem.level);
        int allStar = CarDataManager.GetCarItemsByLevel (mCarItem.level).Count;
        carLevelTitle.text = mCarItem.level;

    }

    private void SetLevelButtonHigh(GameObject btn, bool act){
        UIToggle toggle = btn.GetComponentInChildren<UIToggle> ();
        toggle.value = act;
    }

    private void SetCostIcon(bool state){
        NGUITools.SetActive (costIcon.gameObject, state);
        NGUITools.SetActive (costNumber.gameObject, state);
    }

    public void SetBuyButton() {
        try {
            if (mCarItem == null) {
                RaceDebug.LogWarning ("mCarItem is null!");
                return;
            }
            if (!mCarItem.isUnlock) {
                buyBtn.SetActive (true);
                costIcon.gameObject.SetActive (true);
                // A locked car shows its purchase price and currency icon on the button instead of
                // an upgrade cost.
                costIcon.spriteName = SpriteInfo.Garage.GetIconByType (mCarItem.buyType);
                costNumber.gameObject.SetActive (true);
                buyLabel.text = TextAssetRead.GetStringByKey ("Buy");
                costNumber.text = mCarItem.buyCost.ToString ();
            } else if (xlNGUITools.GetButtonToggle (maxSpeedBtn)) {
                SetRefitCost (mCarItem.nextMaxSpeedRefit);
            } else if (xlNGUITools.GetButtonToggle (accelSpeedBtn)) {
                SetRefitCost (mCarItem.nextAccelRefit);
            } else if (xlNGUITools.GetButtonToggle (weightBtn)) {
                SetRefitCost (mCarItem.nextWeightRefit);
            } else if (xlNGUITools.GetButtonToggle (gasBtn)) {
                SetRefitCost (mCarItem.nextEcoGasRefit);
            }
        } catch (Exception e) {
            RaceDebug.LogWarning (e.Message + "\n" + e.StackTrace);
        }
    }

    private void SetRefitCost(CarRefit refit){
        // A null refit means the stat is maxed: the cost icon and number are hidden and the button
        // text becomes the "Max" string.
        if (refit != null) {
            SetCostIcon (true);
            costIcon.spriteName = SpriteInfo.Garage.GetIconByType (refit.costType);
            buyLabel.text = TextAssetRead.GetStringByKey ("Refit");
            costNumber.text = refit.cost.ToString ();
        } else {
            SetCostIcon (false);
            buyLabel.text = TextAssetRead.GetStringByKey ("Max");
        }
    }

    public void RefitClickAccel(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // The four stat-button handlers all do the same thing; the difference comes from which
        // button is toggled when RefreshAll reads it.
        RefreshAll();
        PlaySliderAnim();
    }

    public void RefitClickMaxSpeed(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        RefreshAll();
        PlaySliderAnim();
    }

    public void RefitClickEcoGas(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        RefreshAll();
        PlaySliderAnim();
    }

    public void RefitClickWeight(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        RefreshAll();
        PlaySliderAnim();
    }

    public void SetRefitTitle(UIButton go){
        // Copies the text of the first UILabel under the pressed button into the refit title; if
        // the button has no label the title keeps its old text.
        UILabel title = go.GetComponentInChildren<UILabel> ();
        if (title != null) {
            refitTitle.text = title.text;
        }
    }



    public void RefitClick(CarRefit refit, int i){
        if (refit == null) {
            return;
        }
        // The pay point and the not-enough tip are set before the payment check so that whatever
        // GarageButtons shows on failure uses them.
        PayConstants.CurrentPoint = PayConstants.Point.Garage_Upgrade;
        UIPayEvent.payFrontTip = TextAssetRead.GetStringByKey ("NotEnough", AwardTypeName.GetNameByType (refit.costType));
        // Only when this check returns true does the car move to the refit's level; the index i
        // picks the stat as in SetAddNumber.
        if (GarageButtons.instance.IsEnoughAndSubAndShow (refit.cost, refit.costType)) {
            if (i == 1) {
                mCarItem.accelLevel = refit.level;
                PlaySliderAnimAccel();
            } else if (i == 2) {
                mCarItem.maxSpeedLevel = refit.level;
                PlaySliderAnimMaxSpeed();
            } else if (i == 3) {
                mCarItem.ecoGasLevel = refit.level;
                PlaySliderAnimGas();
            } else if (i == 4) {
                mCarItem.weightLevel = refit.level;
                PlaySliderAnimWeight();
            }
            // The change is saved and the car list reloaded before RefreshAll, so the redraw reads
            // the new level and next refit.
            CarDataManager.Save ();
            CarDataManager.RefreshCarList ();
            RefreshAll ();
            UserTaskData.AddUpdateNum ();
        }
    }

    private void LeftClick(GameObject go){
        UIAudioManager.PlaySoundEffect (UISoundEffectType.S_BUTTON_CLICK);
        // The newly viewed car is also stored as the look car so that other code calling
        // GetLookCarItem sees the same car.
        mCarItem = CarDataManager.GetLookPreCarItem ();
        CarDataManager.SetLookCar (mCarItem);
        ChangeCar3D.instance.MoveNowCar ();
        RefreshAll ();
        PlaySliderAnim();
    }

    private void RightClick(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        mCarItem = CarDataManager.GetLookNextCarItem ();
        CarDataManager.SetLookCar (mCarItem);
        RefreshAll ();
        PlaySliderAnim();
        ChangeCar3D.instance.MoveNowCar ();
    }

    private void SetCarStar(){
        if (!UICarRefitStar.instance) {
            return;
        }
        // Shows the star count for the level of the selected stat, using the same button order as
        // SetInfoData.
        if (xlNGUITools.GetButtonToggle (maxSpeedBtn)) {
            UICarRefitStar.instance.SetStar (mCarItem.maxSpeedLevel);
        } else if (xlNGUITools.GetButtonToggle (accelSpeedBtn)) {
            UICarRefitStar.instance.SetStar (mCarItem.accelLevel);
        } else if (xlNGUITools.GetButtonToggle (weightBtn)) {
            UICarRefitStar.instance.SetStar (mCarItem.weightLevel);
        } else if (xlNGUITools.GetButtonToggle (gasBtn)) {
            UICarRefitStar.instance.SetStar (mCarItem.ecoGasLevel);
        }
    }

    private void UnlockClick(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        // Clears tips and pay callbacks left from an earlier attempt before starting a new upgrade
        // or purchase.
        PayMessageBox.forTip = string.Empty;
        ChangeMessageBox.changeForTip = string.Empty;
        UIPayEvent.BuyCarNotify = null;
        ChangeMessageBox.ChangeSuccessNotify = null;
        // One button serves two roles: on an unlocked car it buys the next level of the selected
        // stat, on a locked car it starts the purchase flow.
        if (mCarItem.isUnlock) {
            if (xlNGUITools.GetButtonToggle (maxSpeedBtn)) {
                RefitClick (mCarItem.nextMaxSpeedRefit, 2);
            } else if (xlNGUITools.GetButtonToggle (accelSpeedBtn)) {
                RefitClick (mCarItem.nextAccelRefit, 1);
            } else if (xlNGUITools.GetButtonToggle (weightBtn)) {
                RefitClick (mCarItem.nextWeightRefit, 4);
            } else if (xlNGUITools.GetButtonToggle (gasBtn)) {
                RefitClick (mCarItem.nextEcoGasRefit, 3);
            }
        } else {
            // The returned flag is ignored here because this branch only runs for a locked car.
            ShowBuyCar ("Garage_Buy_Car_Lock");
        }
    }

    private void UnlockClick(){
        // Called back from the confirm box and from a successful currency exchange, so it closes
        // the message box first and then retries the charge.
        GaragePanels.instance.messageBox.Close ();
        PayConstants.CurrentPoint = PayConstants.Point.Garage_Buy_Car;
        // The car is marked unlocked and added to the owned list only when the payment check
        // returns true.
        if (GarageButtons.instance.IsEnoughAndSubAndShow (mCarItem.buyCost, mCarItem.buyType)) {
            mCarItem.isUnlock = true;
            CarDataManager.SetLookCar (mCarItem);
            CarDataManager.AddMyCar (mCarItem);
            RefreshAll ();
        }
    }

    public void UnlockCar(){
        CarItem item = DataManager.GetLookCarItem ();
        GaragePanels.instance.messageBox.Close ();
        // For a gold price ShopDataManager.ChangeGoldByCost is called first, before
        // DataManager.SubNumber tries to take the cost.
        if (item.buyType == AwardType.Gold) {
            ShopDataManager.ChangeGoldByCost (item.buyCost);
        }
        
        // On success the look car is unlocked, added to the owned cars, redrawn and announced with
        // a toast naming the car.
        if (DataManager.SubNumber (item.buyCost, item.buyType)) {
            item.isUnlock = true;
            CarDataManager.SetLookCar (item);
            CarDataManager.AddMyCar (item);
            RefreshAll ();
            GaragePanels.instance.ToastKey ("Pay_Buy_Car_Succ", item.name);
            
        }
        // The callback is cleared whether or not the charge worked, so each registration from
        // ShowBuyCar is used at most once.
        UIPayEvent.BuyCarNotify = null;
    }

    /// <summary>
    /// Shows the buy car window
    /// </summary>
    /// <returns><c>true</c>, if unlocked, <c>false</c> if it's locked.</returns>
    /// <param name="key">Key.</param>
    public bool ShowBuyCar(string key){
        CarItem item = DataManager.GetLookCarItem ();
        // Every locked-car path returns false; the only difference is which follow-up is prepared.
        if (!item.isUnlock) {
            AddEndTip (item);
            // When the car has a display fee and the player cannot cover the price, a diamond pack
            // matching that fee is offered and both purchase callbacks are registered to finish
            // the unlock later.
            if(item.showFee > 0 && !DataManager.IsEnough(item.buyCost, item.buyType)){
                ShopItem sItem = ShopDataManager.GetDiaItemByRmb(item.showFee);
                GarageButtons.instance.ShowRechargeDiamond(sItem);
                ChangeMessageBox.ChangeSuccessNotify = UnlockClick;
                UIPayEvent.BuyCarNotify = UnlockCar;
                return false;
            }
            // If the player can pay, a confirm box is shown with the car name, price and currency,
            // and its OK button calls UnlockClick.
            if (GarageButtons.instance.IsEnoughAndShow (item.buyCost, item.buyType)) {
                MessageBox box = GaragePanels.instance.messageBox;
                box.okButtonTxt = TextAssetRead.GetStringByKey ("Sure");
                box.Show (true);
                box.SetContent (key, item.name, item.buyCost, AwardTypeName.GetNameByType (item.buyType));
                box.SetSureNotify (UnlockClick);
            } else {
                // Otherwise nothing is opened here; the callbacks are only registered so a later
                // payment or exchange can complete the unlock.
                UIPayEvent.BuyCarNotify = UnlockCar;
                ChangeMessageBox.ChangeSuccessNotify = UnlockClick;
            }
            return false;
        } else {
            //unlocked car
            return true;
        }
    }

    public void AddEndTip(CarItem carItem){

        // Resets the tip first so a tip from an earlier car does not carry over.
        PayMessageBox.forTip = string.Empty;

        // For a diamond price the tip is set only if the matching pack plus the current diamonds
        // covers the cost, for example a 300 pack plus 200 owned against a 500 price gives 500 ≥
        // 500.
        if (carItem.buyType == AwardType.Diamond) {
            ShopItem dItem = ShopDataManager.GetAdapterDiaItem (carItem.buyCost);
            if (dItem != null) {
                if (dItem.totalNumber + DataManager.getUserData ().DiamondNumber >= carItem.buyCost) {
                    PayMessageBox.forTip = TextAssetRead.GetStringByKey ("Shop_Change_For", carItem.name);
                }
            }
        } else if (carItem.buyType == AwardType.Gold) {
            // For a gold price the pay-box tip needs both shop checks to pass.
            if (ShopDataManager.CanChangeGoldByRecharge (carItem.buyCost)) {
                if (ShopDataManager.IsNeedRechargeByGold (carItem.buyCost)) {
                    PayMessageBox.forTip = TextAssetRead.GetStringByKey ("Shop_Change_For", carItem.name);
                }
            }
            // The exchange-box tip is set for every gold-priced car, whatever the two checks above
            // return.
            ChangeMessageBox.changeForTip = TextAssetRead.GetStringByKey ("Shop_Change_For", carItem.name);
        }

    }

    //退出
    public void ReturnClick(GameObject go){
        UIAudioManager.PlaySoundEffect (UISoundEffectType.S_BUTTON_CANCEL);
        HidePanel (go);
    }

    private void HidePanel(GameObject go){
        // Leaves the garage: hides this panel, plays the camera animation in reverse, closes any
        // open message box and turns car tapping back on.
        Hide ();
        PlayCameraAnim ();
        UIPanelStateManager.ShowGarage (false);
        GaragePanels.instance.messageBox.Close();
        GarageButtons.instance.SetCarTapRecognizer (true);

    }

    private void PlayCameraAnim(){
        GarageCameraAnim.Play("Camera_donghua", AnimationOrTween.Direction.Reverse);
    }

    private void ExpandClick(GameObject go){//伸缩
        Invoke ("SetReturnButtonAnim", 0.2f);
    }

    private void LevelButtonClick(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // The button's GameObject name is used as the level key when looking up the car.
        string level = go.name;
        mCarItem = CarDataManager.GetCarItemByLevel (level);
        UserData userData = DataManager.getUserData ();
        userData.LookCarID = mCarItem.id;
        DataManager.SaveUserData ();
        RefreshAll();
        ChangeCar3D.instance.MoveNowCar ();
    }

    private void PlaySliderAnim(){
        playSliderCount = 0;
        // Starts at once and repeats every 0.02 s until CallSliderAnimALL cancels itself.
        InvokeRepeating ("CallSliderAnimALL", 0, 0.02f);
    }
    private void CallSliderAnimALL(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimALL");
            return;
        }
        // Each bar grows linearly toward its bar value, for example with barVal 0.8 step 30 gives
        // 0.8 × 30 / 60 = 0.4; the last write happens at step 59 and step 60 cancels the repeat.
        accSlider.value = (float)(mCarItem.curAccel.barVal * playSliderCount) / maxCount;
        maxSpeedSlider.value = (float)(mCarItem.curMaxSpeed.barVal * playSliderCount) / maxCount;
        ecoGasSlider.value = (float)(mCarItem.curEcoGas.barVal * playSliderCount) / maxCount;
        weightSlider.value = (float)(mCarItem.curWeight.barVal * playSliderCount) / maxCount;
        playSliderCount++;
    }


    private void PlaySliderAnimAccel(){
        playSliderCount = 0;
        InvokeRepeating ("CallSliderAnimAccel", 0, 0.02f);
    }
    private void CallSliderAnimAccel(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimAccel");
            return;
        }
        // Only the upgraded stat's bar is replayed, with the same linear progress as
        // CallSliderAnimALL.
        float currValue = (float)(mCarItem.curAccel.barVal * playSliderCount) / maxCount;
        // The linear progress is passed through upgradeAnimCurve, so the curve asset decides the
        // bar value at each step.
        accSlider.value = upgradeAnimCurve.Evaluate(currValue);
        playSliderCount++;
    }


    private void PlaySliderAnimMaxSpeed(){
        playSliderCount = 0;
        InvokeRepeating ("CallSliderAnimMaxSpeed", 0, 0.02f);
    }
    private void CallSliderAnimMaxSpeed(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimMaxSpeed");
            return;
        }
        float currValue = (float)(mCarItem.curMaxSpeed.barVal * playSliderCount) / maxCount;
        maxSpeedSlider.value = upgradeAnimCurve.Evaluate(currValue);
        playSliderCount++;
    }


    private void PlaySliderAnimGas(){
        playSliderCount = 0;
        InvokeRepeating ("CallSliderAnimGas", 0, 0.02f);
    }
    private void CallSliderAnimGas(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimGas");
            return;
        }
        float currValue = (float)(mCarItem.curEcoGas.barVal * playSliderCount) / maxCount;
        ecoGasSlider.value = upgradeAnimCurve.Evaluate(currValue);
        playSliderCount++;
    }



    private void PlaySliderAnimWeight(){
        playSliderCount = 0;
        InvokeRepeating ("CallSliderAnimWeight", 0, 0.02f);
    }
    private void CallSliderAnimWeight(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimWeight");
            return;
        }
        float currValue = (float)(mCarItem.curWeight.barVal * playSliderCount) / maxCount;
        weightSlider.value = upgradeAnimCurve.Evaluate(currValue);
        playSliderCount++;
    }
}
