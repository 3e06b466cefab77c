/// <summary>
/// Ranking: players are ranked in groups by level, LEVELS_PER_GROUP levels to a group (group 1 is
/// levels 0-9).
/// </summary>
public class RankDataManager
{
    public static readonly int LEVELS_PER_GROUP = 10;

    public static int GetUserGroupId()
    {
        return DataManager.GetAccountInfo().levelInt / LEVELS_PER_GROUP + 1;
    }
}
