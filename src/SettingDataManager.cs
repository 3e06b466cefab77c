/*
 * Caches the game settings parsed from the DataStore key "GameSetting". The getter loads them on
 * first read, and both assignment and Save write them back as JSON.
 */
using UnityEngine;

public class SettingDataManager
{
  private static GameSetting _gameSetting;

  public static GameSetting gameSetting
  {
    get
    {
      if (_gameSetting == null)
        _gameSetting = DataModel<GameSetting>.ParseJson(DataStore.GetString("GameSetting"), true);
      return _gameSetting;
    }
    set
    {
      _gameSetting = value;
      DataStore.SetString("GameSetting", _gameSetting.ToJson());
    }
  }

  public static GameSetting GetGameSetting()
  {
    if (gameSetting == null)
      Init();
    return gameSetting;
  }

  public static void Init()
  {
    // Reading gameSetting here already loads it, so the assignment below runs only if parsing
    // returned null.
    if (gameSetting != null)
      return;
    gameSetting = DataModel<GameSetting>.ParseJson(DataStore.GetString("GameSetting"), true);
  }

  public static void Save()
  {
    DataStore.SetString("GameSetting", gameSetting.ToJson());
  }
}
