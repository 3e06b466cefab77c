/*
 * Adds one gas every 120000 ms (two minutes) while gas is below its maximum, and keeps lastTime
 * and isStart in DataStore so the timer lasts across sessions. Init must restore the stored values
 * before Refresh runs, and Refresh must be called again and again to give out whatever gas has
 * built up.
 */
using UnityEngine;

public class GasAutoAdd {
    public static readonly int ADD_NUM = 1;
    public static readonly int ADD_TIME = 120000;

    public static long lastTime;
    public static long costTime;
    public static bool isStart;

    public static long leftTimeSecond
    {
        get
        {
            // Right after StartAutoAddGas this is 0, because costTime is set to ADD_TIME; after a
            // Refresh it counts down the rest of the current interval.
            return (ADD_TIME - costTime) / 1000;
        }
    }

    public static void Refresh()
    {
        if (!isStart)
        {
            if (!DataManager.getUserData().gasIsMax)
            {
                StartAutoAddGas();
            }
        }
        else
        {
            // lastTime moves forward by whole intervals rather than to now, so leftover time
            // carries over: with lastTime 0 and now 250000, two gas are added, lastTime becomes
            // 240000, costTime is 10000 and leftTimeSecond is 110.
            while ((costTime = DateHelper.GetCurrentMillisecond() - lastTime) / (float)ADD_TIME >= 1)
            {
                if (DataManager.getUserData().gasIsMax)
                {
                    break;
                }
                RaceDebug.Log("Gas auto add");
                DataManager.AddGas(ADD_NUM, true);
                lastTime += ADD_TIME;
                DataStore.SetLong("GasAddTime", lastTime);
            }

            // Once gas is full the timer stops, and the next Refresh starts it again from the
            // current time if gas has dropped.
            if (DataManager.getUserData().gasIsMax)
            {
                isStart = false;
                DataStore.SetBool("GasIsStartAdd", isStart);
                RaceDebug.Log("Gas is max,stop auto add!");
            }
        }
    }

    public static void Init()
    {
        isStart = DataStore.GetBool("GasIsStartAdd");
        lastTime = DataStore.GetLong("GasAddTime");
    }

    public static void StartAutoAddGas()
    {
        if (isStart)
        {
            return;
        }
        isStart = true;
        costTime = ADD_TIME;
        lastTime = DateHelper.GetCurrentMillisecond();
        DataStore.SetLong("GasAddTime", lastTime);
        DataStore.SetBool("GasIsStartAdd", isStart);
    }
}
