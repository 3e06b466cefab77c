/*
 * Applies bonus rates to earned score, gold and experience. Each Get method sums rates from the
 * VIP level, the racer and power-ups into a fraction. The matching Add method returns the amount
 * plus that fraction of it, truncated.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UserAddition
{
    public static long ScoreAdd(long score)
    {
        double addper = GetScoreAdd();
        // The bonus part is cast to long, which drops fractions: a score of 1005 at rate 0.25
        // gives 1005 + 251 = 1256.
        return score = score + (long)(addper * score);
    }

    public static double GetScoreAdd()
    {
        double addNum = VipDataManager.GetCurrentVipItem().scoreAdd + RacerDataManager.GetCurrentRacer().addScore;
        if (RacerPlayerInfo.HasAddScoreSkill())
        {
            addNum += 0.1f;
        }
        if (PowerUpDataManager.randomRacerItem != null)
        {
            addNum += PowerUpDataManager.randomRacerItem.addScore;
        }
        if (PowerUpDataManager.randomPowerUp != null && PowerUpDataManager.randomPowerUp.powerUpInfo.powerType == UserPowerUp.ScoreCard)
        {
            // A rolled value of 20 adds 0.2 to the rate.
            addNum += PowerUpDataManager.randomPowerUp.powerUpInfo.value / 100; // rolled as a percent
        }
        if (PowerUpDataManager.IsEnough(UserPowerUp.ScoreCard))
        {
            addNum += 0.1;
        }
        return addNum;
    }

    public static int GoldAdd(int gold)
    {
        double addper = GetGoldAdd();
        return gold = gold + (int)(addper * gold);
    }
    public static double GetGoldAdd()
    {
        // The gold bonus comes only from the current VIP level.
        double addNum = VipDataManager.GetCurrentVipItem().goldAdd;
        return addNum;
    }
    public static int ExpAdd(int exp)
    {
        double addper = GetExpAdd();
        return exp = exp + (int)(addper * exp);
    }
    private static double GetExpAdd()
    {
        // Built like the score rate but without the VIP and skill terms: racer addExp, random
        // racer addExp, a rolled ExpCard percent, and 0.1 when an ExpCard is reported available.
        double addNum = RacerDataManager.GetCurrentRacer().addExp;
        if (PowerUpDataManager.randomRacerItem != null)
        {
            addNum += PowerUpDataManager.randomRacerItem.addExp;
        }
        if (PowerUpDataManager.randomPowerUp != null && PowerUpDataManager.randomPowerUp.powerUpInfo.powerType == UserPowerUp.ExpCard)
        {
            addNum += PowerUpDataManager.randomPowerUp.powerUpInfo.value / 100; // rolled as a percent
        }
        if (PowerUpDataManager.IsEnough(UserPowerUp.ExpCard))
        {
            addNum += 0.1;
        }
        return addNum;
    }
}
