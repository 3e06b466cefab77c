/*
 * Displays one VIP level: three award amounts, six benefit icons, the level name, recharge
 * progress, and a button that claims the awards or opens the diamond shop. Update refreshes all of
 * it every 15th frame from vipItem and the user's recharge total. GetBtnClick branches on the same
 * comparison of the current VIP level with this item's level.
 */
using UnityEngine;

/// <summary>
/// VIP数据
/// </summary>
public class VipGridItem : MonoBehaviour {
    public VipItem vipItem;                 //当前VIP权利包
    public VipIconItem[] vipItems;          // 每日登录补给药剂,..
    public UILabel[] awardLabel;            //VIP 奖励的各种
    public UIButton getBtn;                 //获得奖励
    public UISprite getBtnBg;               //按钮
    public UILabel getBtnLabel;             //按钮
    public UILabel vipLevel;
    public UILabel vipNextLevel;        // 还需要钻石升级    
    public UISlider vipBar;             //vip等级 
    public UILabel vipTipAwardLabel;        // vip升级奖励。。。
    public int vipDiamond;

    void Awake()
    {
        UIEventListener.Get(getBtn.gameObject).onClick = GetBtnClick;
    }

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
        // The refresh runs only on frames divisible by 15, and never while vipItem is unassigned.
        if (Time.frameCount % 15 != 0) return;
        if (vipItem == null) return;
        // Reads awards 0 to 2, so vipItem.awards needs at least three entries and awardLabel needs
        // three labels.
        awardLabel[0].text = vipItem.awards[0].number + string.Empty;
        awardLabel[1].text = vipItem.awards[1].number + string.Empty;
        awardLabel[2].text = vipItem.awards[2].number + string.Empty;
        InitVipPower();

        vipTipAwardLabel.text = TextAssetRead.GetStringByKey( "vipTipAward" );
        vipLevel.text = "V" + vipItem.level;
        // Example: minNum 200 and 50 recharged diamonds give vipDiamond 150 and a bar value of
        // 0.25; the float cast stops the division truncating to 0.
        vipDiamond = vipItem.minNum - DataManager.getUserData().rechargeDiamondNum;
        vipBar.value = (float)DataManager.getUserData().rechargeDiamondNum/vipItem.minNum;
        if (DataManager.GetCurrentVip().level >= vipItem.level)
        {
            vipNextLevel.text = TextAssetRead.GetStringByKey( string.Empty );
            getBtnLabel.text = TextAssetRead.GetStringByKey( "Task_Btn" );
            getBtnBg.spriteName = "BtnRect";
        }
        else
        {
            vipNextLevel.text = string.Format(TextAssetRead.GetStringByKey( "vipTipCharge" ), vipDiamond, vipItem.level);
            getBtnLabel.text = TextAssetRead.GetStringByKey( "ChargeRMB" );
            getBtnBg.spriteName = "BtnYellowRect";
        }

        // Checked after the level branch, so a claimed award overrides that branch's sprite and
        // label and disables the button.
        if (vipItem.isGetAward)
        {
            getBtnBg.spriteName = "BtnRect";
            getBtn.state = UIButtonColor.State.Disabled;
            getBtnLabel.text = TextAssetRead.GetStringByKey( "Task_Already");
        }
	}

    private void InitVipPower()
    {
        // These num values decide which icons Init hides. The first is fixed at 1, so that icon is
        // never hidden.
        vipItems[0].num = 1;
        vipItems[1].num = vipItem.loginGiveGas;
        vipItems[2].num = vipItem.maxGas;
        vipItems[3].num = vipItem.scoreAdd;
        vipItems[4].num = vipItem.powerUpNum;
        vipItems[5].num = vipItem.goldAdd;
        string str = TextAssetRead.GetStringByKey( "vipPow_01" );
        vipItems[0].vipPower = string.Format(str, 1);
        str = TextAssetRead.GetStringByKey( "vipPow_02" );
        vipItems[1].vipPower = string.Format(str, ToPercent(vipItem.loginGiveGas));
        str = TextAssetRead.GetStringByKey( "vipPow_03" );
        vipItems[2].vipPower = string.Format(str, ToPercent(vipItem.maxGas));
        str = TextAssetRead.GetStringByKey( "vipPow_04" );
        vipItems[3].vipPower = string.Format(str, ToPercent(vipItem.scoreAdd));
        str = TextAssetRead.GetStringByKey( "vipPow_05" );
        vipItems[4].vipPower = string.Format(str, ToPercent(vipItem.powerUpNum));
        str = TextAssetRead.GetStringByKey( "vipPow_06" );
        vipItems[5].vipPower = string.Format(str, ToPercent(vipItem.goldAdd));
        vipItems[0].Init();
        vipItems[1].Init();
        vipItems[2].Init();
        vipItems[3].Init();
        vipItems[4].Init();
        vipItems[5].Init();

    }
    public void GetBtnClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        if (vipItem.isGetAward) return;
        //如果等级已经大于尸体等级，则获取奖励
        if (DataManager.GetCurrentVip().level >= vipItem.level)
        {

            DataManager.AddAwards(vipItem.awards);
            // The flag is set on the VipDataManager list entry at level minus 1, so level 1 maps
            // to index 0. It is then saved, and Update reads it through vipItem.isGetAward.
            VipDataManager.vipList[vipItem.level - 1].isGetAward = true;
            VipDataManager.save();
            getBtn.state = UIButtonColor.State.Disabled;
        }
        else    //否则就去充值钻石
        {
            GaragePanels.instance.panelShop.ShowTab(AwardType.Diamond);
        }
    }
    //有百分比返回字符串，无百分比返回数字int类型toString
    public string ToPercent(double value)
    {
        // Example: 3 gives 3 and 0.25 gives 25%. Zero or less gives null, which string.Format
        // renders as empty text.
        if (value >= 1)
        {
            return value.ToString();
        }
        else if (value > 0)
        {
            return value * 100 + "%";
        }
        else
        {
            return null;
        }
    }
}
