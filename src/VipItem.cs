/*
 * Data record for one VIP level: the diamonds needed to reach it, its benefit values, its award
 * list, and whether those awards were claimed.
 */
using System.Collections.Generic;

public class VipItem : DataModel<VipItem>
{
    public int level;       //等阶
    public int minNum;        //升级所需钻石数量
    public int buyGasTimes;     //每日可以购买体力药剂的次数
    public int loginGiveGas;        //每日登陆赠送的体力药剂数量
    public double scoreAdd;          //竞速赛额外增加奖励
    public int powerUpNum;      //能量值上限
    public double goldAdd;           //获取金币额外增加 百分比
    public double expAdd;
    public double gasRecoverSpeed;      //恢复体力速度加速
    public double shopAdd;       //商店优惠折扣
    public int maxGas;          //药品上限
    public List<AwardItem> awards;
    public bool isGetAward;

}
