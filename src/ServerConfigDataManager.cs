/*
 * Holds the server configuration, which Init parses from the PlayerPrefs key "serverConfig" and
 * Save writes back as its ToString text.
 */
using UnityEngine;

public class ServerConfigDataManager : MonoBehaviour
{
  private static ServerConfig _serverConfig;

  public static ServerConfig serverConfig
  {
    get
    {
      // Until a config is set, each read hands out a new default that is not kept.
      if (_serverConfig == null)
        return new ServerConfig();
      return _serverConfig;
    }
    set
    {
      _serverConfig = value;
    }
  }

  public static void Init()
  {
    ReadConfig();
  }

  private static void ReadConfig()
  {
    serverConfig = ServerConfig.ParseJson(PlayerPrefs.GetString("serverConfig"));
  }

  public static void Save()
  {
    string json = serverConfig.ToString();
    PlayerPrefs.SetString("serverConfig", json);
  }
}
