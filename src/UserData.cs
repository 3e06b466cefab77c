using LitJson;

/// <summary>
/// The player's own numbers, saved as JSON under PlayerPrefs "userData" (DataManager). A new
/// instance is a new user: isNewUser stays true until InitAll has granted the start-up award.
/// </summary>
public class UserData : DataModel<UserData>
{
    public int GoldNumber;
    public int DiamondNumber;
    public int gasNumber;

    public int LookCarID;   // 车库里正在看的车
    public int UseCarID;    // 正在使用的车

    public CameraType cameraType;

    public bool isNewUser = true;

    public int rechargeDiamondNum;  // 累计充值获得的钻石，决定VIP等级
    public int rechargeRmbNum;      // 累计充值金额

    /// <summary>
    /// 燃料上限：用户上限加上当前VIP等级的追加量
    /// </summary>
    [JsonIgnore]
    public int maxGas
    {
        get { return PayConstants.Gas.USER_MAX_GAS + VipDataManager.GetCurrentVipItem().maxGas; }
    }

    [JsonIgnore]
    public bool gasIsMax
    {
        get { return gasNumber >= maxGas; }
    }

    public void AddRechargeDiamondNum(int number)
    {
        rechargeDiamondNum += number;
    }

    public void AddRechargeRmbNum(int rmb)
    {
        rechargeRmbNum += rmb;
    }
}
