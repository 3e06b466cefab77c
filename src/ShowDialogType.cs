/// <summary>
/// When a gift or card dialog pops up by itself; sent as an int under "st". ALL is 0, so an offer
/// without "st" shows on every occasion.
/// </summary>
public enum ShowDialogType
{
    ALL = 0,
    Login,      // 登录时
    Shop,       // 进入商店时
}
