using System.Text.RegularExpressions;
/// <summary>
/// 商店 - 权利道具信息
/// </summary>
public class PowerUpInfo : DataModel<PowerUpInfo>
{
	/// <summary>
	/// 价格数量
	/// </summary>
	public int costNumber;
	/// <summary>
	/// 价格类型
	/// </summary>
	public AwardType costType;
	/// <summary>
	/// 权利道具类型
	/// </summary>
	public UserPowerUp powerType;
	
	/// <summary>
	/// 内容值
	/// </summary>
	/// <value>The value.</value>
	public double value;	
	/// <summary>
	/// 自动使用
	/// </summary>
	public bool autoUse;

	/// <summary>
	/// Initializes a new instance of the <see cref="PowerUpInfo"/> class.
	/// </summary>
	public PowerUpInfo() {}
	/// <summary>
	/// Initializes a new instance of the <see cref="PowerUpInfo"/> class.
	/// </summary>
	/// <param name="pt">Pt.</param>
	public PowerUpInfo(UserPowerUp pt)
	{
		// Only the type is set; cost, value and texts stay at their defaults until filled.
		powerType = pt;
	}

	private string _description;
	private string _title;
	public string description
	{
		get
		{
			return Regex.Unescape(_description.DefaultBlank());
		}
		set
		{
			_description = value;
		}
	}
	public string title
	{
		get
		{
			return Regex.Unescape(_title.DefaultBlank());
		}
		set
		{
			_title = value;
		}
	}
}
