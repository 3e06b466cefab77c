using UnityEngine;

public class SettingDataManager
{
  private static GameSetting _gameSetting;

  /// <summary>
  /// Loaded lazily from "GameSetting"; the setter saves at once.
  /// </summary>
  public static GameSetting gameSetting
  {
    get
    {
      if (SettingDataManager._gameSetting == null)
        SettingDataManager._gameSetting = DataModel<GameSetting>.ParseJson(DataStore.GetString("GameSetting"), true);
      return SettingDataManager._gameSetting;
    }
    set
    {
      SettingDataManager._gameSetting = value;
      DataStore.SetString("GameSetting", SettingDataManager._gameSetting.ToJson());
    }
  }

  public static GameSetting GetGameSetting()
  {
    // Init only reloads the same stored value through the setter, so a null here stays null when
    // parsing yields nothing.
    if (SettingDataManager.gameSetting == null)
      SettingDataManager.Init();
    return SettingDataManager.gameSetting;
  }

  public static void Init()
  {
    if (SettingDataManager.gameSetting != null)
      return;
    SettingDataManager.gameSetting = DataModel<GameSetting>.ParseJson(DataStore.GetString("GameSetting"), true);
  }

  public static void Save()
  {
    DataStore.SetString("GameSetting", SettingDataManager.gameSetting.ToJson());
  }
}
