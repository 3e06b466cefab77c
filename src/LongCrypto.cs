/// <summary>
/// The long values' password; OSHelper.init appends the part the device supplies.
/// </summary>
public class LongCrypto
{
    public static string PASSWORD = "";
}
