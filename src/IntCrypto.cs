/// <summary>
/// The int values' password; OSHelper.init appends the part the device supplies.
/// </summary>
public class IntCrypto
{
    public static string PASSWORD = "";
}
