/// <summary>
/// The player's sex on the account (AccountInfo.sex), sent as an int.
/// </summary>
public enum Sex
{
    Male = 0,
    Female,
}
