/*
 * Static tracker of thrill events. Refresh records the current state and counts thrills that
 * follow each other within 5 seconds, and Reset clears everything.
 */
using UnityEngine;

public static class ThrillOverInfo
{
    public static int thrillingTimes = 0;
    public static float lastThrillTime;

    private static bool isThirlling = false;

    public static void Init() 
    {
    }
    /// <summary>
    /// Determines whether the player is thrilling.
    /// </summary>
    /// <returns><c>true</c> if the player is thrilling; otherwise, <c>false</c>.</returns>
    public static bool IsThirlling()
    {
        return isThirlling;
    }

    public static void Reset()
    {
        isThirlling = false;
        thrillingTimes = 0;
        lastThrillTime = 0f;
    }

    public static void Refresh(bool isThirlling)
    {
        ThrillOverInfo.isThirlling = isThirlling;
        // A false state only clears the flag; the count and the last time stay as they were.
        if (isThirlling)
        {
            // A gap of more than 5 seconds restarts the streak: thrills at times 10, 12 and 20
            // give counts of 1, 2 and 1.
            if (Time.time - lastThrillTime > 5f)
            {
                thrillingTimes = 1;
            }
            else
            {
                thrillingTimes += 1;
            }
            lastThrillTime = Time.time;
        }
    }

}
