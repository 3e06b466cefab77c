/// <summary>
/// The float values' password; OSHelper.init appends the part the device supplies.
/// </summary>
public class FloatCrypto
{
    public static string PASSWORD = "";
}
