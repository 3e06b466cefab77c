/// <summary>
/// String helpers; the one-argument forms are also used as extension methods.
/// </summary>
public static class StringHelper
{
    /// <summary>
    /// Null, empty or only white space.
    /// </summary>
    public static bool IsBlank(this string s)
    {
        return string.IsNullOrWhiteSpace(s);
    }

    /// <summary>
    /// Never null: a blank string reads as "".
    /// </summary>
    public static string DefaultBlank(this string s)
    {
        return DefaultBlank(s, string.Empty);
    }

    public static string DefaultBlank(this string s, string def)
    {
        return IsBlank(s) ? def : s;
    }

    /// <summary>
    /// Swaps the first two characters.
    /// </summary>
    public static string SwapChar(string s)
    {
        return SwapChar(s, 0, 1);
    }

    /// <summary>
    /// Swaps the characters at i and j; a string too short for either index is returned unchanged.
    /// </summary>
    public static string SwapChar(string s, int i, int j)
    {
        if (s == null || i < 0 || j < 0 || i >= s.Length || j >= s.Length)
        {
            return s;
        }
        char[] chars = s.ToCharArray();
        char c = chars[i];
        chars[i] = chars[j];
        chars[j] = c;
        return new string(chars);
    }
}
