/*
 * A lottery entry with a cost, awards and a number of free draws. Each free draw waits
 * freeInterval seconds after freeTimestamp, and a draw counts as free only while useFreeTimes is
 * below freeTimes. CalcEveryDay resets the used count once more than a day has passed since
 * freeTimestamp, and SetTimestamp moves both timestamps to now.
 */
using LitJson;
using System;
using System.Collections.Generic;


using System.Text.RegularExpressions;

public class LotteryInfo:DataModel<LotteryInfo>
{
    public int cost;
    public AwardType costType;
    public int freeTimes;
    [JsonName("interval")]
    public int freeInterval;
    [JsonName("used")]
    public int useFreeTimes;
    public List<AwardItem> awards;
    public long freeTimestamp;

    /// <summary>
    /// Set to the current second when the object is built; a JSON value, if there is one, replaces
    /// it.
    /// </summary>
    public long timestamp = DateHelper.GetCurrentSecond();

    public void SetTimestamp()
    {
        this.timestamp = DateHelper.GetCurrentSecond();
        this.freeTimestamp = DateHelper.GetCurrentSecond();
    }

    private String _tip;

    [JsonIgnore]
    public long leftTime {
        get {
            // For example, with freeInterval 3600 and 600 seconds since freeTimestamp, 3000
            // seconds are left.
            return freeInterval - (DateHelper.GetCurrentSecond() - freeTimestamp);
        }
    }

    [JsonIgnore]
    public String leftTimeFormat
    {
        get
        {
            TimeSpan ts = new TimeSpan(0, 0, (Int32)leftTime);
            // Only the hour part of the TimeSpan is shown, so 3000 seconds appears as "00:50:00".
            return ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }
    }

    [JsonIgnore]
    public bool hasFree {
        get
        {
            if (useFreeTimes >= freeTimes)
            {
                return false;
            }
            return true;
        }
    }

    public void CalcEveryDay()
    {
        var diff = DateHelper.GetCurrentSecond() - freeTimestamp;
        // The day is measured as 86400 seconds from freeTimestamp, not from a calendar boundary.
        if (diff > 60 * 60 * 24)
        {
            useFreeTimes = 0;
        }
    }

    [JsonIgnore]
    public bool isFree
    {
        get
        {
            // Unlike hasFree, this also requires the wait to be over, so a draw with uses left and
            // leftTime 3000 is not free.
            if (this.useFreeTimes >= this.freeTimes)
            {
                return false;
            }

            if (leftTime <= 0)
            {
                return true;
            }
            return false;
        }
    }

    public String tip
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_tip)); }
        set { _tip = value; }
    }
    public LotteryInfo(){}
}
