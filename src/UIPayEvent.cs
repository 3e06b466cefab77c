/// <summary>
/// What to finish once a diamond recharge succeeds: the car or racer purchase that was short of
/// money, plus a line put before the recharge text.
/// </summary>
public static class UIPayEvent
{
    public delegate void Notify();

    public static Notify BuyCarNotify;
    public static Notify BuyRacerNotify;
    public static string payFrontTip;

    public static void ClearEvent()
    {
        BuyCarNotify = null;
        BuyRacerNotify = null;
        payFrontTip = null;
    }
}
