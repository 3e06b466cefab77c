using System;
using System.Globalization;

/// <summary>
/// Current date and time as the game stores and sends them. Dates are local time; seconds and
/// milliseconds are counted from the Unix epoch (wall clock), so they hold across restarts.
/// </summary>
public class DateHelper
{
    /// <summary>
    /// yyyy-MM-dd HH:mm:ss
    /// </summary>
    public static string getCurrentDateTime()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// yyyy-MM-dd, the format of the gift card dates.
    /// </summary>
    public static string getCurrentDate()
    {
        return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// yyyyMMdd, one short token per day.
    /// </summary>
    public static string getCurrentDateStr()
    {
        return DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
    }

    public static long GetCurrentSecond()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static long GetCurrentMillisecond()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// Compares the dates only: -1 when a is an earlier day than b, 0 on the same day, 1 when later.
    /// </summary>
    public static int CompareDate(DateTime a, DateTime b)
    {
        return Math.Sign(a.Date.CompareTo(b.Date));
    }
}
