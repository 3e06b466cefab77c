/// <summary>
/// The double values' password; OSHelper.init appends the part the device supplies.
/// </summary>
public class DoubleCrypto
{
    public static string PASSWORD = "";
}
