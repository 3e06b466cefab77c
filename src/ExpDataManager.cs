using System.Collections.Generic;

/// <summary>
/// Player level and experience. The table (TextAssets/ExpInfo) lists the levels from 1 with the
/// total experience each needs (minExp) and its awards; a new player is level 0 with no entry.
/// Level and experience are kept on the account (AccountInfo.level/exp).
/// </summary>
public class ExpDataManager
{
    /// <summary>
    /// 每多少分得1点经验
    /// </summary>
    public static readonly int SCORE_PER_EXP = 100;

    private static List<ExpInfo> _expList;
    public static List<ExpInfo> expList
    {
        get
        {
            if (_expList == null || _expList.Count <= 0)
            {
                _expList = TextAssetRead.ReadJsonText<List<ExpInfo>>("ExpInfo");
            }
            if (_expList == null)
            {
                _expList = new List<ExpInfo>();
            }
            return _expList;
        }
    }

    /// <summary>
    /// Null when the table has no such level (level 0, or past the top level).
    /// </summary>
    public static ExpInfo GetExpByLevel(int level)
    {
        foreach (ExpInfo info in expList)
        {
            if (info.level == level)
            {
                return info;
            }
        }
        return null;
    }

    public static ExpInfo GetCurrentExpInfo()
    {
        return GetExpByLevel(DataManager.GetAccountInfo().levelInt);
    }

    /// <summary>
    /// The next level's entry; at the top level the current one.
    /// </summary>
    public static ExpInfo GetNextExpInfo()
    {
        ExpInfo next = GetExpByLevel(DataManager.GetAccountInfo().levelInt + 1);
        if (next == null)
        {
            next = GetCurrentExpInfo();
        }
        return next;
    }

    public static int GetExpByScore(long score)
    {
        return (int)(score / SCORE_PER_EXP);
    }

    public static int GetTotalExp()
    {
        return DataManager.GetAccountInfo().exp;
    }

    /// <summary>
    /// Experience gained since the current level was reached.
    /// </summary>
    public static int GetCurrentExp()
    {
        return DataManager.GetAccountInfo().curLevelExp;
    }

    /// <summary>
    /// Adds experience; each level whose minExp is reached is taken in turn and its awards given.
    /// </summary>
    public static void AddExp(int exp)
    {
        AccountInfo accountInfo = DataManager.GetAccountInfo();
        accountInfo.exp += exp;
        ExpInfo next = GetExpByLevel(accountInfo.levelInt + 1);
        while (next != null && accountInfo.exp >= next.minExp)
        {
            accountInfo.levelInt = next.level;
            if (next.awards != null)
            {
                DataManager.AddAwards(next.awards);
            }
            next = GetExpByLevel(accountInfo.levelInt + 1);
        }
        DataManager.SetAccountInfo(accountInfo, true);
    }
}
