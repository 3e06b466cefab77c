using LitJson;

public class UserPrefs : DataModel<UserPrefs>
{
	/// <summary>
	/// Stored as 1 or 0, not bool; only exactly 1 counts as on.
	/// </summary>
	public int receiveGas = 1;
	
	public int receiveAddFriend = 1;
	
	public int receiveWorship = 1;
	
	/// <summary>
	/// 是否接收赠送燃油
	/// </summary>
	/// <value><c>true</c> if this instance is receive gas; otherwise, <c>false</c>.</value>
	[JsonIgnore]
	public bool isReceiveGas
	{
		get
		{
			return receiveGas == 1;
		}
	}
	/// <summary>
	/// 是否接收赠送点赞
	/// </summary>
	/// <value><c>true</c> if this instance is receive worship; otherwise, <c>false</c>.</value>
	[JsonIgnore]
	public bool isReceiveWorship
	{
		get
		{
			return receiveWorship == 1;
		}
	}
}
