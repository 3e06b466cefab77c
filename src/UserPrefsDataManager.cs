using UnityEngine;

/// <summary>
/// 用户个人系统配置类
/// </summary>
public class UserPrefsDataManager
{
    /// <summary>
    /// 用户个人系统配置信息
    /// </summary>
    private static UserPrefs userPrefs;

    /// <summary>
    /// Gets the user prefs.
    /// </summary>
    /// <returns>The user prefs.</returns>
    public static UserPrefs GetUserPrefs()
    {
        if (userPrefs == null)
        {
            Init();
        }

        return userPrefs;
    }

    /// <summary>
    /// Init
    /// </summary>
    public static void Init()
    {
        if (userPrefs == null)
        {
            string userPrefsJson = DataStore.GetString("UserPrefs");
            // The second argument asks ParseJson for a fresh object when nothing is stored, as
            // VipDataManager also relies on.
            userPrefs = DataModel<UserPrefs>.ParseJson(userPrefsJson, true);
        }
    }

    /// <summary>
    /// Save this instance.
    /// </summary>
    public static void Save()
    {
        // Throws if called before Init or GetUserPrefs.
        DataStore.SetString("UserPrefs", userPrefs.ToJson());
    }
}
