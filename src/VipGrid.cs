/*
 * Shows one VIP level's benefits on six labels and switches between the chest button and the
 * claimed marker. FixedUpdate redoes this on every physics tick. It rewrites the labels from
 * vipItem, reattaches the click handler and sets both chest objects from vipItem.isGetAward; the
 * handler only logs.
 */
using UnityEngine;

public class VipGrid : MonoBehaviour {

    public VipItem vipItem;    //表示第几级VIP信息
    public UILabel vipNum;              //表示vip的等级 

    public UILabel vipPower_1;          // 每日登陆强化补给药剂
    public UILabel vipPower_2;		//    每日赠送强化补给药剂
    public UILabel vipPower_3;			//    药剂恢复加速
    public UILabel vipPower_4;			//    比赛获得的奖励增加
    public UILabel vipPower_5;			//    能量消耗减少
    public UILabel vipPower_6;          //    能量值上限增加
   
    public GameObject chestOpenBtn;                  //     领取礼包的按钮
    public GameObject chestOpened;                 //        表示礼包已领取

	void FixedUpdate () 
    {
        // Rewrites all six labels on every FixedUpdate from vipItem's values.
        InitVipPower();
       
        // Assigning with = replaces the earlier delegate, so repeating this each tick still leaves
        // exactly one handler.
        UIEventListener.Get( chestOpenBtn.gameObject ).onClick = OpenChestOnClick;
        // With no vipItem the labels and the chest buttons keep their current state.
        if(vipItem == null)
        {
            return;
        }
        if(vipItem.isGetAward)
        {
            chestOpened.gameObject.SetActive(true);
            chestOpenBtn.gameObject.SetActive(false);
        }
        else
        {
            chestOpened.gameObject.SetActive(false);
            chestOpenBtn.gameObject.SetActive(true);
            
        }
	}

    private void InitVipPower()
    {
        if (vipItem == null) return;
        string str = TextAssetRead.GetStringByKey("vipPow_01");
        // The first benefit is always formatted with 5, not with a vipItem field.
        vipPower_1.text = string.Format(str, 5);
        str = TextAssetRead.GetStringByKey("vipPow_02");
        vipPower_2.text = string.Format(str, vipItem.loginGiveGas);
        str = TextAssetRead.GetStringByKey("vipPow_03");
        vipPower_3.text = string.Format(str, vipItem.maxGas);
        str = TextAssetRead.GetStringByKey("vipPow_04");
        // A fraction becomes a percentage by string concatenation; for example, 0.5 gives 50%.
        vipPower_4.text = string.Format(str, vipItem.scoreAdd * 100 + "%");
        str = TextAssetRead.GetStringByKey("vipPow_05");
        vipPower_5.text = string.Format(str, vipItem.powerUpNum);
        str = TextAssetRead.GetStringByKey("vipPow_06");
        vipPower_6.text = string.Format(str, vipItem.goldAdd * 100 + "%");

    }

    public void OpenChestOnClick(GameObject go)
    {
        RaceDebug.Log("Open Chest");
    }
}
