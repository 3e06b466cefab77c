/// <summary>
/// 用户内容信息
/// </summary>
public class UserVipInfo : DataModel<UserVipInfo>
{
	/// <summary>
	/// The use power up.
	/// </summary>
	public int usePowerUp;
	/// <summary>
	/// The is give gas.
	/// </summary>
	public bool isGiveGas;
	public string date;
	/// <summary>
	/// Any use clears the first VIP power flag, even with num 0.
	/// </summary>
	public void AddUsePowerUp(int num)
	{
		VipDataManager.isFirstVipPower = false;
		usePowerUp += num;
	}
	/// <summary>
	/// Leaves date as is; only the daily counters reset.
	/// </summary>
	public void Clear()
	{
		usePowerUp = 0;
		isGiveGas = false;
	}
}
