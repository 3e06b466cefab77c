/*
 * Runs a once-per-day reset on Awake. Today's date string is searched for in a stored log. If it
 * is absent, the date is appended, the user's VIP counters are cleared and saved, and
 * PowerUpDataManager.GetVipRandPowerUp(true) is called.
 */
using UnityEngine;
using System;

public class DateChange : MonoBehaviour
{
    void Awake()
    {
        // Keeps the stored date log short: past 700 chars it is cut to the last (newest) 200.
        if (dateStr.Length > 700)
        {
            dateStr = dateStr.Substring(dateStr.Length - 200);
        }
        if (dateStr.IndexOf(DateHelper.getCurrentDateStr()) < 0)
        {
            dateStr += DateHelper.getCurrentDateStr();
            VipDataManager.userVipInfo.Clear();
            VipDataManager.SaveUserVipInfo();
            PowerUpDataManager.GetVipRandPowerUp(true);
        }
    }
    private static string _dateStr;
    /// <summary>
    /// Loaded from the DataStore key dateStore on the first read, and again on each read while it
    /// is empty; every assignment is written back at once.
    /// </summary>
    private static string dateStr
    {
        get
        {
            if (string.IsNullOrEmpty(_dateStr))
            {
                _dateStr = DataStore.GetString("dateStore");
            }
            return _dateStr;
        }
        set
        {
            _dateStr = value;
            DataStore.SetString("dateStore", _dateStr);
        }
    }
}
