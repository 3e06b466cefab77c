/// <summary>
/// Counts the pop-ups that are open over the garage. Pause and Resume come in pairs from each
/// pop-up, but some close paths call Resume again, so the count never goes below zero.
/// </summary>
public static class UIStateManager
{
    private static int pauseCount = 0;

    public static void Pause()
    {
        pauseCount++;
    }

    public static void Resume()
    {
        if (pauseCount > 0)
        {
            pauseCount--;
        }
    }
}
