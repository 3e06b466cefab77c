/*
 * Keeps one shared value, curAngry, between 0 and 1: subBuff lowers it and stops at 0, addBuff
 * raises it and stops at 1.
 */
using UnityEngine;

public static class AngryInfo
{
    public static int curAngryNum = 0;

    public static float curAngry = 0;
    public static void Init()
    {
        
    }

    public static void subBuff(float sub)
    {
        curAngry -= sub;

        if (curAngry < 0)
        {
            curAngry = 0;
        }
    }

    public static void addBuff(float add)
    {
        curAngry += add;
        // For example, 0.8 plus 0.5 gives 1.3, which is stored as 1.
        if (curAngry > 1f)
        {
            curAngry = 1f;
        }
    }
}
