/*
 * Holds three usage counters that LitJson writes to and reads from JSON; ParseJson returns null
 * for blank input or a parse error, which it logs.
 */
using UnityEngine;
using LitJson;

public class UseData  {

    private int startAppTimes;
    private int enterGameTimes;
    private int endGameTimes;

    public string ToJson()
    {
        return JsonMapper.ToJson(this);
    }

    public static UseData ParseJson(string json)
    {
        if (StringHelper.IsBlank(json))
        {
            return null;
        }
        try
        {
            return JsonMapper.ToObject<UseData>(json);
        }
        catch (System.Exception e)
        {
            RaceDebug.LogError(e);
            return null;
        }
    }
}
