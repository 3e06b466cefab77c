/*
 * Static holder for end-of-race results. CalcNormalEndInfo fills score, experience and gold, each
 * passed through the UserAddition bonus step.
 */
using UnityEngine;

public class EndNormalInfo
{
    public static int getExp;
    public static int getGold;

    public static yyLongCrypto _totalScore = new yyLongCrypto();
    /// <summary>
    /// The getter reads 0 when the backing object is null.
    /// </summary>
    public static long totalScore
    {
        get
        {
            if (_totalScore == null)
            {
                return 0;
            }
            return _totalScore.Value;
        }
        set
        {
            _totalScore.Value = value;
        }
    }

    public static bool isShowEnd = false;

    public static void Init()
    {
        isShowEnd = false;
    }

    public static void CalcNormalEndInfo()
    {
        totalScore = UserAddition.ScoreAdd(NormalRaceInfo.currentScore);

        // Experience is derived from the already boosted totalScore, so the score must be set
        // first.
        int exp = ExpDataManager.GetExpByScore(totalScore);
        getExp = UserAddition.ExpAdd(exp);

        getGold = UserAddition.GoldAdd(NormalRaceInfo.getGoldNumber);
    }
}
