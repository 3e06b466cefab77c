/// <summary>
/// A daily task (TaskDataManager, TextAssets/Task) or an achievement (AchDataManager, TextAssets/Ach).
/// A task is done when its counter reaches baseNum; for daily tasks baseNum and award.number are
/// scaled by a roll in [randMin, randMax) each day.
/// </summary>
public class TaskItem : DataModel<TaskItem>
{
    /// <summary>
    /// The counter a task is checked against. The first ten are the daily kinds; landGame, playGame,
    /// wish and destroy are also achievements, read from the lifetime counters, as are the rest.
    /// </summary>
    public enum TaskType
    {
        landGame = 0,   // 登录
        playGame,       // 玩游戏
        wish,           // 钻石许愿
        jet,            // 大加速
        destroy,        // 撞毁车辆
        constMaster,    // 消耗金币
        GetGentry,      // 获得金币
        jumpCar,        // 跳跃车辆
        score,          // 分数
        gameMaster,     // 参加比赛
        landContinue,   // 连续登录
        achNum,         // 完成成就
        updateNum,      // 改装次数
        carNum,         // 拥有跑车
        payTimes,       // 充值
        racerNum,       // 购买车手
        goldWish,       // 金币许愿
        useProp,        // 使用道具
        overTake,       // 超车
    }

    /// <summary>
    /// CanGet: done, award not taken; UnGet: not done; Received: award taken (achievements keep it).
    /// </summary>
    public enum TaskState
    {
        CanGet = 0,
        UnGet,
        Received,
    }

    public int id;
    public TaskType type;
    public int baseNum;
    public int alreadyNum;
    public int randMin;
    public int randMax;
    public AwardItem award;
    public PanelTo panelTo;
    public TaskState state;
}
