using System;
using UnityEngine;

/// <summary>
/// Garage panel for the looked-at car. It shows the four stats, the selected refit attribute and
/// one buy/refit button. The selected attribute is whichever refit toggle is on, checked in the
/// order max speed, accel, weight, gas. Attribute indices used by SetAddNumber and RefitClick are 1
/// accel, 2 max speed, 3 eco gas, 4 weight.
/// </summary>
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

    private CarItem mCarItem;

    /// <summary>
    /// One step counter is shared by every bar animation, so starting any animation restarts the
    /// count of any other still running.
    /// </summary>
    private int playSliderCount;

    /// <summary>
    /// There are 60 steps at 0.02 s per step, about 1.2 s. Step n draws barVal * n / 60, so barVal
    /// 0.8 at step 30 gives 0.4, and the last step drawn is 59.
    /// </summary>
    private float maxCount = 60;
    // Use this for initialization
    void Awake(){
        // If a reference is null, the hookups after it are skipped and the error is only logged.
        try {
            UIEventListener.Get (accelSpeedBtn.gameObject).onClick = RefitClickAccel;
            UIEventListener.Get (maxSpeedBtn.gameObject).onClick = RefitClickMaxSpeed;
            UIEventListener.Get (gasBtn.gameObject).onClick = RefitClickEcoGas;
            UIEventListener.Get (weightBtn.gameObject).onClick = RefitClickWeight;

            UIEventListener.Get (leftButton).onClick = LeftClick;
            UIEventListener.Get (rightButton).onClick = RightClick;
            UIEventListener.Get (buyBtn).onClick = UnlockClick;
            // The padlock and the buy button share one handler, so tapping either starts the same
            // flow.
            UIEventListener.Get (lockIcon).onClick = UnlockClick;
            UIEventListener.Get (returnButton).onClick = ReturnClick;
        } catch (Exception e) {
            RaceDebug.LogWarning (e.Message + "\n" + e.StackTrace);
        }
    }

    void OnEnable(){
        // Registers Hide as the shop panel's close callback for ShowGarage.
        GaragePanels.instance.panelShop.SetCloseNotify (2, Hide);
        // Resetting first makes the bottom bar slide in from its start on every enable, not from
        // where the last play ended.
        bottomAnim.ResetToBeginning ();
        bottomAnim.PlayForward ();
    }

    void OnDisable(){
        // Clears the pending purchase callback so UnlockCar is not run for this panel once it is
        // disabled.
        UIPayEvent.BuyCarNotify = null;
    }

    public bool IsShow(){
        return this.gameObject.activeSelf;
    }

    /// <summary>
    /// Unlike ShowUseCar, this also hides the other garage panels.
    /// </summary>
    public void Show(){
        this.gameObject.SetActive (true);
        GaragePanels.instance.HidePanels();
        this.mCarItem = DataManager.GetLookCarItem ();
        RefreshAll ();
        PlaySliderAnim();
    }

    public void ShowUseCar(){
        this.gameObject.SetActive (true);
        this.mCarItem = DataManager.GetLookCarItem ();
        RefreshAll ();
        PlaySliderAnim();
    }

    public void Hide(){
        this.gameObject.SetActive (false);
    }

    /// <summary>
    /// SetInfoData and SetBuyButton guard against a null mCarItem, but SetCarLevel and SetCarStar
    /// do not, so mCarItem must be set first.
    /// </summary>
    public void RefreshAll(){
        SetInfoData();
        SetBuyButton ();
        SetCarLevel ();
        SetCarStar();
    }

    public void SetInfoData() {
        try {
            if (this.mCarItem == null) {
                RaceDebug.LogWarning ("mCarItem is null!");
                return;
            }
            if (this.mCarItem.isUnlock) {
                if (this.lockIcon) {
                    this.lockIcon.SetActive (false);
                }
            } else {
                if (this.lockIcon) {
                    this.lockIcon.SetActive (true);
                }
            }
            // "R" prints a string that parses back to the same value, so the current stats are not
            // rounded the way the "0.##" deltas are.
            this.accNum.text = this.mCarItem.curAccel.showVal.ToString ("R");
            this.maxSpeedNum.text = this.mCarItem.curMaxSpeed.showVal.ToString ("R");
            this.ecoGasNum.text = this.mCarItem.curEcoGas.showVal.ToString ("R");
            this.weightNum.text = this.mCarItem.curWeight.showVal.ToString ("R");
            this.carName.text = this.mCarItem.name;
            this.carDesc.text = this.mCarItem.type;
            this.carLevelTitle.text = mCarItem.level;

            // If no toggle is on, the delta labels, title, icon and bar highlight keep their
            // previous state. The index passed to SetAddNumber must match the attribute of the
            // button.
            if (xlNGUITools.GetButtonToggle (maxSpeedBtn)) {
                SetAddNumber (2);
                SetRefitTitle (this.maxSpeedBtn);
                SetBigRefitIcon ("BigRefitIcon01");
                ChangeBarForce (this.maxSpeedSlider);
            } else if (xlNGUITools.GetButtonToggle (accelSpeedBtn)) {
                SetAddNumber (1);
                SetRefitTitle (this.accelSpeedBtn);
                SetBigRefitIcon ("BigRefitIcon02");
                ChangeBarForce (this.accSlider);
            } else if (xlNGUITools.GetButtonToggle (weightBtn)) {
                SetAddNumber (4);
                SetRefitTitle (this.weightBtn);
                SetBigRefitIcon ("BigRefitIcon03");
                ChangeBarForce (this.weightSlider);
            } else if (xlNGUITools.GetButtonToggle (gasBtn)) {
                SetAddNumber (3);
                SetRefitTitle (this.gasBtn);
                SetBigRefitIcon ("BigRefitIcon04");
                ChangeBarForce (this.ecoGasSlider);
            }
        } catch (Exception e) {
            RaceDebug.LogWarning (e.Message + "\n" + e.StackTrace);
        }
    }

    /// <summary>
    /// Every bar is reset to RefitBar01 before the selected one gets RefitBar02. The reset must
    /// come first because the selected slider is one of the four.
    /// </summary>
    private void ChangeBarForce(UISlider slider){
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
        if (this.bigRefitIcon != null) {
            this.bigRefitIcon.spriteName = name;
            this.bigRefitIcon.MakePixelPerfect ();
        }
    }

    /// <summary>
    /// Shows only the delta label for index i, where the delta is the next refit value minus the
    /// current one. For example, 12.5 next and 10 current gives "+2.5". A negative delta such as
    /// -0.35 gets no plus sign, and zero shows "0".
    /// </summary>
    private void SetAddNumber(int i){
        NGUITools.SetActive (this.accNumNext.gameObject, i == 1 ? true : false);
        NGUITools.SetActive (this.maxSpeedNumNext.gameObject, i == 2 ? true : false);
        NGUITools.SetActive (this.ecoGasNumNext.gameObject, i == 3 ? true : false);
        NGUITools.SetActive (this.weightNumNext.gameObject, i == 4 ? true : false);

        if (i == 1) {
            NGUITools.SetActive (this.accNumNext.gameObject,true);
            // A null next refit means the attribute is at its top level. The early return then
            // skips hiding the add bars below.
            if(this.mCarItem.nextAccelRefit == null){
                this.accNumNext.text = "MAX";
                return;
            }else{
                double valNum = this.mCarItem.nextAccelRefit.showVal - this.mCarItem.curAccel.showVal;
                this.accNumNext.text = valNum > 0 ? ("+" + valNum.ToString("0.##")) : valNum.ToString("0.##");
            }

        } else if (i == 2) {
            NGUITools.SetActive (this.maxSpeedNumNext.gameObject,true);
            if(this.mCarItem.nextMaxSpeedRefit == null){
                this.maxSpeedNumNext.text = "MAX";
                return;
            }else{
                double valNum = this.mCarItem.nextMaxSpeedRefit.showVal - this.mCarItem.curMaxSpeed.showVal;
                this.maxSpeedNumNext.text = valNum > 0 ? ("+" + valNum.ToString("0.##")) : valNum.ToString("0.##");
            }

        } else if (i == 3) {
            NGUITools.SetActive (this.ecoGasNumNext.gameObject,true);
            if(this.mCarItem.nextEcoGasRefit == null){
                this.ecoGasNumNext.text = "MAX";
                return;
            }else{
                double valNum = this.mCarItem.nextEcoGasRefit.showVal - this.mCarItem.curEcoGas.showVal;
                this.ecoGasNumNext.text = valNum > 0 ? ("+" + valNum.ToString("0.##")) : valNum.ToString("0.##");
            }

        } else if (i == 4) {
            if(this.mCarItem.nextWeightRefit == null){
                this.weightNumNext.text = "MAX";
                return;
            }else{
                NGUITools.SetActive (this.weightNumNext.gameObject,true);
                double valNum = this.mCarItem.nextWeightRefit.showVal - this.mCarItem.curWeight.showVal;
                this.weightNumNext.text = valNum > 0 ? ("+" + valNum.ToString("0.##")) : valNum.ToString("0.##");
            }

        }

        // Passing null hides all four add bars.
        SetMiddleValue (this.accAddSlider, null);
        SetMiddleValue (this.maxSpeedAddSlider, null);
        SetMiddleValue (this.ecoGasAddSlider, null);
        SetMiddleValue (this.weightAddSlider, null);
    }

    /// <summary>
    /// A null refit hides the bar; otherwise the bar shows refit.barVal. MarkAsChanged makes NGUI
    /// redraw the sprite.
    /// </summary>
    public void SetMiddleValue(xlCarUpgradeSprite slider, CarRefit refit) {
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
        this.carLevelTitle.text = mCarItem.level;

    }

    private void SetLevelButtonHigh(GameObject btn, bool act){
        UIToggle toggle = btn.GetComponentInChildren<UIToggle> ();
        toggle.value = act;
    }

    private void SetCostIcon(bool state){
        NGUITools.SetActive (this.costIcon.gameObject, state);
        NGUITools.SetActive (this.costNumber.gameObject, state);
    }

    /// <summary>
    /// A locked car shows its purchase price. An unlocked car shows the cost of the next refit for
    /// the selected attribute. If no toggle is on, the button is left unchanged.
    /// </summary>
    public void SetBuyButton() {
        try {
            if (this.mCarItem == null) {
                RaceDebug.LogWarning ("mCarItem is null!");
                return;
            }
            if (!this.mCarItem.isUnlock) {
                this.buyBtn.SetActive (true);
                this.costIcon.gameObject.SetActive (true);
                this.costIcon.spriteName = SpriteInfo.Garage.GetIconByType (this.mCarItem.buyType);
                this.costNumber.gameObject.SetActive (true);
                this.buyLabel.text = TextAssetRead.GetStringByKey ("Buy");
                this.costNumber.text = this.mCarItem.buyCost.ToString ();
            } else if (xlNGUITools.GetButtonToggle (maxSpeedBtn)) {
                SetRefitCost (this.mCarItem.nextMaxSpeedRefit);
            } else if (xlNGUITools.GetButtonToggle (accelSpeedBtn)) {
                SetRefitCost (this.mCarItem.nextAccelRefit);
            } else if (xlNGUITools.GetButtonToggle (weightBtn)) {
                SetRefitCost (this.mCarItem.nextWeightRefit);
            } else if (xlNGUITools.GetButtonToggle (gasBtn)) {
                SetRefitCost (this.mCarItem.nextEcoGasRefit);
            }
        } catch (Exception e) {
            RaceDebug.LogWarning (e.Message + "\n" + e.StackTrace);
        }
    }

    /// <summary>
    /// A null refit means the attribute is maxed, so the cost is hidden and the label reads Max.
    /// </summary>
    private void SetRefitCost(CarRefit refit){
        if (refit != null) {
            SetCostIcon (true);
            this.costIcon.spriteName = SpriteInfo.Garage.GetIconByType (refit.costType);
            this.buyLabel.text = TextAssetRead.GetStringByKey ("Refit");
            this.costNumber.text = refit.cost.ToString ();
        } else {
            SetCostIcon (false);
            this.buyLabel.text = TextAssetRead.GetStringByKey ("Max");
        }
    }

    /// <summary>
    /// All four handlers do the same thing. Which attribute gets shown is decided by the toggle
    /// states read in RefreshAll; go is not used.
    /// </summary>
    public void RefitClickAccel(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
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
        UILabel title = go.GetComponentInChildren<UILabel> ();
        if (title != null) {
            this.refitTitle.text = title.text;
        }
    }



    /// <summary>
    /// i must match the attribute refit belongs to. A null refit (maxed) does nothing.
    /// </summary>
    public void RefitClick(CarRefit refit, int i){
        if (refit == null) {
            return;
        }
        // The pay point and shortfall tip are set before the currency check, so the shortfall
        // dialog names refit.costType.
        PayConstants.CurrentPoint = PayConstants.Point.Garage_Upgrade;
        UIPayEvent.payFrontTip = TextAssetRead.GetStringByKey ("NotEnough", AwardTypeName.GetNameByType (refit.costType));
        // The car's level changes, it is saved and the task counter advances only when this check
        // passes.
        if (GarageButtons.instance.IsEnoughAndSubAndShow (refit.cost, refit.costType)) {
            if (i == 1) {
                this.mCarItem.accelLevel = refit.level;
                PlaySliderAnimAccel();
            } else if (i == 2) {
                this.mCarItem.maxSpeedLevel = refit.level;
                PlaySliderAnimMaxSpeed();
            } else if (i == 3) {
                this.mCarItem.ecoGasLevel = refit.level;
                PlaySliderAnimGas();
            } else if (i == 4) {
                this.mCarItem.weightLevel = refit.level;
                PlaySliderAnimWeight();
            }
            CarDataManager.Save ();
            CarDataManager.RefreshCarList ();
            RefreshAll ();
            UserTaskData.AddUpdateNum ();
        }
    }

    private void LeftClick(GameObject go){
        UIAudioManager.PlaySoundEffect (UISoundEffectType.S_BUTTON_CLICK);
        this.mCarItem = CarDataManager.GetLookPreCarItem ();
        CarDataManager.SetLookCar (this.mCarItem);
        ChangeCar3D.instance.MoveNowCar ();
        RefreshAll ();
        PlaySliderAnim();
    }

    private void RightClick(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        this.mCarItem = CarDataManager.GetLookNextCarItem ();
        CarDataManager.SetLookCar (this.mCarItem);
        RefreshAll ();
        PlaySliderAnim();
        ChangeCar3D.instance.MoveNowCar ();
    }

    /// <summary>
    /// Does nothing while there is no star widget instance. The stars show the level of the
    /// selected attribute.
    /// </summary>
    private void SetCarStar(){
        if (!UICarRefitStar.instance) {
            return;
        }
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

    /// <summary>
    /// Clears tips and callbacks left from an earlier purchase attempt, so none of them can fire
    /// for this car.
    /// </summary>
    private void UnlockClick(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        PayMessageBox.forTip = string.Empty;
        ChangeMessageBox.changeForTip = string.Empty;
        UIPayEvent.BuyCarNotify = null;
        ChangeMessageBox.ChangeSuccessNotify = null;
        // An owned car refits the selected attribute, passing the index that matches each refit. A
        // locked car goes to the purchase flow.
        if (this.mCarItem.isUnlock) {
            if (xlNGUITools.GetButtonToggle (maxSpeedBtn)) {
                this.RefitClick (this.mCarItem.nextMaxSpeedRefit, 2);
            } else if (xlNGUITools.GetButtonToggle (accelSpeedBtn)) {
                this.RefitClick (this.mCarItem.nextAccelRefit, 1);
            } else if (xlNGUITools.GetButtonToggle (weightBtn)) {
                this.RefitClick (this.mCarItem.nextWeightRefit, 4);
            } else if (xlNGUITools.GetButtonToggle (gasBtn)) {
                this.RefitClick (this.mCarItem.nextEcoGasRefit, 3);
            }
        } else {
            this.ShowBuyCar ("Garage_Buy_Car_Lock");
        }
    }

    /// <summary>
    /// Confirm path for buying a car, reached from the message box OK or ChangeMessageBox success.
    /// It uses mCarItem, not the look car that UnlockCar reads.
    /// </summary>
    private void UnlockClick(){
        GaragePanels.instance.messageBox.Close ();
        PayConstants.CurrentPoint = PayConstants.Point.Garage_Buy_Car;
        if (GarageButtons.instance.IsEnoughAndSubAndShow (this.mCarItem.buyCost, this.mCarItem.buyType)) {
            this.mCarItem.isUnlock = true;
            CarDataManager.SetLookCar (this.mCarItem);
            CarDataManager.AddMyCar (this.mCarItem);
            this.RefreshAll ();
        }
    }

    /// <summary>
    /// Purchase callback armed by ShowBuyCar. For gold cars, ChangeGoldByCost runs before the
    /// deduction. The callback is cleared whether or not the deduction succeeds, so it runs at most
    /// once per arming.
    /// </summary>
    public void UnlockCar(){
        CarItem item = DataManager.GetLookCarItem ();
        GaragePanels.instance.messageBox.Close ();
        if (item.buyType == AwardType.Gold) {
            ShopDataManager.ChangeGoldByCost (item.buyCost);
        }
        
        if (DataManager.SubNumber (item.buyCost, item.buyType)) {
            item.isUnlock = true;
            CarDataManager.SetLookCar (item);
            CarDataManager.AddMyCar (item);
            this.RefreshAll ();
            GaragePanels.instance.ToastKey ("Pay_Buy_Car_Succ", item.name);
            
        }
        UIPayEvent.BuyCarNotify = null;
    }

    /// <summary>
    /// Shows the buy car window
    /// </summary>
    /// <returns><c>true</c>, if unlocked, <c>false</c> if it's locked.</returns>
    /// <param name="key">Key.</param>
    public bool ShowBuyCar(string key){
        CarItem item = DataManager.GetLookCarItem ();
        if (!item.isUnlock) {
            this.AddEndTip (item);
            // A car with a fee that the player cannot afford goes to the recharge offer instead of
            // the confirmation box. Both follow-up callbacks are armed so that either success path
            // finishes the purchase.
            if(item.showFee > 0 && !DataManager.IsEnough(item.buyCost, item.buyType)){
                ShopItem sItem = ShopDataManager.GetDiaItemByRmb(item.showFee);
                GarageButtons.instance.ShowRechargeDiamond(sItem);
                ChangeMessageBox.ChangeSuccessNotify = UnlockClick;
                UIPayEvent.BuyCarNotify = UnlockCar;
                return false;
            }
            // If the player can afford it, a confirmation box opens whose OK calls UnlockClick.
            // Otherwise the callbacks are armed for the shortfall flow.
            if (GarageButtons.instance.IsEnoughAndShow (item.buyCost, item.buyType)) {
                MessageBox box = GaragePanels.instance.messageBox;
                box.okButtonTxt = TextAssetRead.GetStringByKey ("Sure");
                box.Show (true);
                box.SetContent (key, item.name, item.buyCost, AwardTypeName.GetNameByType (item.buyType));
                box.SetSureNotify (UnlockClick);
            } else {
                UIPayEvent.BuyCarNotify = UnlockCar;
                ChangeMessageBox.ChangeSuccessNotify = UnlockClick;
            }
            return false;
        } else {
            //unlocked car
            return true;
        }
    }

    /// <summary>
    /// Resets forTip, then sets it only when a top-up would cover the price. For example, a
    /// 300-diamond pack plus 250 owned meets a 500 price. For gold cars changeForTip is always set.
    /// </summary>
    public void AddEndTip(CarItem carItem){

        PayMessageBox.forTip = string.Empty;

        if (carItem.buyType == AwardType.Diamond) {
            ShopItem dItem = ShopDataManager.GetAdapterDiaItem (carItem.buyCost);
            if (dItem != null) {
                if (dItem.totalNumber + DataManager.getUserData ().DiamondNumber >= carItem.buyCost) {
                    PayMessageBox.forTip = TextAssetRead.GetStringByKey ("Shop_Change_For", carItem.name);
                }
            }
        } else if (carItem.buyType == AwardType.Gold) {
            if (ShopDataManager.CanChangeGoldByRecharge (carItem.buyCost)) {
                if (ShopDataManager.IsNeedRechargeByGold (carItem.buyCost)) {
                    PayMessageBox.forTip = TextAssetRead.GetStringByKey ("Shop_Change_For", carItem.name);
                }
            }
            ChangeMessageBox.changeForTip = TextAssetRead.GetStringByKey ("Shop_Change_For", carItem.name);
        }

    }

    //退出
    public void ReturnClick(GameObject go){
        UIAudioManager.PlaySoundEffect (UISoundEffectType.S_BUTTON_CANCEL);
        HidePanel (go);
    }

    private void HidePanel(GameObject go){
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
        string level = go.name;
        this.mCarItem = CarDataManager.GetCarItemByLevel (level);
        UserData userData = DataManager.getUserData ();
        userData.LookCarID = this.mCarItem.id;
        DataManager.SaveUserData ();
        this.RefreshAll();
        ChangeCar3D.instance.MoveNowCar ();
    }

    /// <summary>
    /// Fills all four bars linearly from zero, with the first step on the next invoke tick.
    /// </summary>
    private void PlaySliderAnim(){
        this.playSliderCount = 0;
        InvokeRepeating ("CallSliderAnimALL", 0, 0.02f);
    }
    private void CallSliderAnimALL(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimALL");
            return;
        }
        this.accSlider.value = (float)(this.mCarItem.curAccel.barVal * playSliderCount) / maxCount;
        this.maxSpeedSlider.value = (float)(this.mCarItem.curMaxSpeed.barVal * playSliderCount) / maxCount;
        this.ecoGasSlider.value = (float)(this.mCarItem.curEcoGas.barVal * playSliderCount) / maxCount;
        this.weightSlider.value = (float)(this.mCarItem.curWeight.barVal * playSliderCount) / maxCount;
        playSliderCount++;
    }


    /// <summary>
    /// Linear progress, scaled by barVal, is passed through upgradeAnimCurve, and the curve's
    /// output is the bar value. An identity curve gives the same result as the linear fill.
    /// </summary>
    private void PlaySliderAnimAccel(){
        this.playSliderCount = 0;
        InvokeRepeating ("CallSliderAnimAccel", 0, 0.02f);
    }
    private void CallSliderAnimAccel(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimAccel");
            return;
        }
        float currValue = (float)(this.mCarItem.curAccel.barVal * playSliderCount) / maxCount;
        this.accSlider.value = this.upgradeAnimCurve.Evaluate(currValue);
        playSliderCount++;
    }


    private void PlaySliderAnimMaxSpeed(){
        this.playSliderCount = 0;
        InvokeRepeating ("CallSliderAnimMaxSpeed", 0, 0.02f);
    }
    private void CallSliderAnimMaxSpeed(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimMaxSpeed");
            return;
        }
        float currValue = (float)(this.mCarItem.curMaxSpeed.barVal * playSliderCount) / maxCount;
        this.maxSpeedSlider.value = this.upgradeAnimCurve.Evaluate(currValue);
        playSliderCount++;
    }


    private void PlaySliderAnimGas(){
        this.playSliderCount = 0;
        InvokeRepeating ("CallSliderAnimGas", 0, 0.02f);
    }
    private void CallSliderAnimGas(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimGas");
            return;
        }
        float currValue = (float)(this.mCarItem.curEcoGas.barVal * playSliderCount) / maxCount;
        this.ecoGasSlider.value = this.upgradeAnimCurve.Evaluate(currValue);
        playSliderCount++;
    }



    private void PlaySliderAnimWeight(){
        this.playSliderCount = 0;
        InvokeRepeating ("CallSliderAnimWeight", 0, 0.02f);
    }
    private void CallSliderAnimWeight(){
        if (playSliderCount >= maxCount) {
            CancelInvoke ("CallSliderAnimWeight");
            return;
        }
        float currValue = (float)(this.mCarItem.curWeight.barVal * playSliderCount) / maxCount;
        this.weightSlider.value = this.upgradeAnimCurve.Evaluate(currValue);
        playSliderCount++;
    }
}
