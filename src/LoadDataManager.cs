/// <summary>
/// The player's own records, kept in DataStore: the longest near-miss combo, the most near misses
/// in one race and the best score.
/// </summary>
public class LoadDataManager
{
    private static string MAX_CON_THRILLING = "MAX_CON_THRILLING";
    private static string MAX_THRILLING = "MAX_THRILLING";
    private static string BEST_SCORE = "BEST_SCORE";

    /// <summary>
    /// Called with each combo's length; keeps the longest.
    /// </summary>
    public static void AddConThrillingCount(int times)
    {
        if (times > GetMaxConThrillingCount())
        {
            DataStore.SetInt(MAX_CON_THRILLING, times);
        }
    }

    public static int GetMaxConThrillingCount()
    {
        return DataStore.GetInt(MAX_CON_THRILLING, 0);
    }

    /// <summary>
    /// Called with a race's near-miss count; keeps the highest.
    /// </summary>
    public static void AddMaxThrillingCount(int count)
    {
        if (count > GetMaxThrillingCount())
        {
            DataStore.SetInt(MAX_THRILLING, count);
        }
    }

    public static int GetMaxThrillingCount()
    {
        return DataStore.GetInt(MAX_THRILLING, 0);
    }

    /// <summary>
    /// Called with a race's score; keeps the best.
    /// </summary>
    public static void AddBestScore(long score)
    {
        if (score > GetBestScore())
        {
            DataStore.SetLong(BEST_SCORE, score);
        }
    }

    public static long GetBestScore()
    {
        return DataStore.GetLong(BEST_SCORE, 0);
    }
}
