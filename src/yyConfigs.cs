using UnityEngine;

/// <summary>
/// 从配置文件里读数据
/// </summary>
public class yyConfigs : MonoBehaviour 
{
	public static IniFiles.IniFile configIni = new IniFiles.IniFile();
	public static IniFiles.IniFile debugIni = new IniFiles.IniFile();

	/// <summary>
	/// Runs in Awake so the INI data is loaded before other scripts read it in Start, as
	/// yyEngineSound does.
	/// </summary>
	void Awake()
	{
		// 配置文件初始化
		ByteReader br = RaceDesignTimeConfig.LoadConfigFile(RaceDesignTimeConfig.ConfigIniName);
		if(br != null)
		{
			configIni.LoadFromByteReader(br);
		}

		br = RaceDesignTimeConfig.LoadConfigFile(RaceDesignTimeConfig.DebugIniName);
		if(br != null)
		{
			debugIni.LoadFromByteReader(br);
		}

        // Both loaders read debugIni, so they must come after it is filled; a missing file leaves
        // their defaults in place.
        yyDebugConfig.LoadConfigInfos();
        yyDebugRoadHantanWD.LoadConfigInfos();
	}

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{

	}
}
