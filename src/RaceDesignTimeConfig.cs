/*
 * Finds, lists and parses the race's design-time config files. Each loader opens its file through
 * LoadConfigFile, which reads either from a platform-specific folder on disk or from Unity
 * Resources, depending on compile settings. A loader then skips the header row, drops short rows
 * and rows whose first cell starts with ';', and parses the remaining cells by column position.
 * Results are either returned as arrays or written directly into a target object or into static
 * fields. GetConfigStorageInfos pairs every listed file with a URL and a local path, and
 * EnsurePathExists and WriteBytesToFile put bytes on disk. Nothing is cached, so every loader call
 * reads its file again.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class RaceDesignTimeConfig
{
    private const string CustomPath01 = "C:/RaceV2/Config/";
    private const string FixedConfigItemFileName = "FixedConfigItem.csv";
    private const string StageNpcFileName = "StageNpcConfig.csv";
    private const string BuffConfigFileName = "BuffConfig.csv";
    private const string PropInfoFileName = "PropInfo.csv";
    private const string VehicleConfigFileName = "VehicleConfig.csv";
    private const string SystemConfigTempFileName = "SystemConfigTemp.csv";
    private const string CameraConfigFileName = "CameraConfig.csv";
    private const string BoxBuffsConfigName = "BoxBuffsConfig.csv";
    private const string NormalNpcPrefabsConfigName = "NormalNpcPrefabsConfig.csv";

    public const string ConfigIniName = "ConfigIni.txt";
    public const string DebugIniName = "DebugIni.txt";
    public const string CarItemName = "CarItem.txt";

    /// <summary>
    /// Filled only by GetStorageInfo: url is the URL root plus fileName, and fullFileName is
    /// pathName plus fileName.
    /// </summary>
    public class StorageInfo
    {
        public string url;

        public string fileName;

        public string pathName;

        public string fullFileName;
    }

    /// <summary>
    ///     Get path of config file
    /// </summary>
    private static string GetConfigRootPath()
    {
        // Every returned root ends with '/', so callers append a file name with no separator.
        // Platforms not listed here, such as other editors, fall to the default branch under the
        // data path.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return Application.persistentDataPath + "/Config/";
            case RuntimePlatform.WindowsPlayer:
                return CustomPath01;
            case RuntimePlatform.WindowsEditor:
                return Application.dataPath + "/../Config/Download/";
            default:
                return Application.dataPath + "/Config/";
        }
    }

    /// <summary>
    /// Ends with '/', so GetStorageInfo appends the file name directly.
    /// </summary>
    private static string ConfigUrlRoot
    {
        get { return "http://racecfg.example:9070/m/RaceCfg/Config/"; }
    }

    private static StorageInfo GetStorageInfo(string strFileName)
    {
        StorageInfo result = new StorageInfo();
        result.url = ConfigUrlRoot + strFileName;
        result.fileName = strFileName;
        result.pathName = GetConfigRootPath();
        result.fullFileName = result.pathName + result.fileName;
        return result;
    }

    /// <summary>
    /// The order here sets the order of GetConfigStorageInfos. The last three entries are text
    /// files that none of the CSV loaders here parse.
    /// </summary>
    public static string[] GetConfigFileNames()
    {
        BetterList<string> fileNames = new BetterList<string>();
        fileNames.Add(FixedConfigItemFileName);
        fileNames.Add(StageNpcFileName);
        fileNames.Add(BuffConfigFileName);
        fileNames.Add(PropInfoFileName);
        fileNames.Add(VehicleConfigFileName);
        fileNames.Add(SystemConfigTempFileName);
        fileNames.Add(CameraConfigFileName);
        fileNames.Add(BoxBuffsConfigName);
        fileNames.Add(NormalNpcPrefabsConfigName);
        fileNames.Add(ConfigIniName);
        fileNames.Add(DebugIniName);
        fileNames.Add(CarItemName);
        return fileNames.ToArray();
    }

    /// <summary>
    /// Returns one entry per name from GetConfigFileNames, at the same index.
    /// </summary>
    public static StorageInfo[] GetConfigStorageInfos()
    {
        string[] conFileNames = GetConfigFileNames();
        StorageInfo[] results = new StorageInfo[conFileNames.Length];
        for (int i = 0; i < conFileNames.Length; ++i)
        {
            results[i] = GetStorageInfo(conFileNames[i]);
        }
        return results;
    }

    /// <summary>
    /// Recurses up to the nearest existing ancestor and creates each level on the way back down.
    /// Example: if only /data exists, /data/a/b recurses to /data/a and then /data, stops there,
    /// then creates /data/a followed by /data/a/b.
    /// </summary>
    public static void EnsurePathExists(string path)
    {
        if (!Directory.Exists(path))
        {
            string p = Path.GetDirectoryName(path);
            EnsurePathExists(p);
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// Create truncates, so a shorter file written over a longer one keeps none of the old bytes.
    /// </summary>
    public static void WriteBytesToFile(string fileName, byte[] bytes)
    {
        var fs = File.Create(fileName);
        if (fs != null)
        {
            fs.Seek(0, SeekOrigin.Begin);
            // Writes the whole array from offset 0. An empty array leaves an empty file.
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
        }
    }

    /// <summary>
    /// Does not check that the file exists. LoadConfigFromFile does that.
    /// </summary>
    public static string GetFullFileName(string sCfgName)
    {
        return GetConfigRootPath() + sCfgName;
    }
    /// <summary>
    ///     Try to open config  file
    /// </summary>
    /// <param name="sCfgFileName">config file name</param>
    /// <returns></returns>
    public static ByteReader LoadConfigFile(string sCfgFileName)
    {
        // The web flag is checked first and wins if both flags are set. With neither flag set this
        // returns null, and every loader treats null as "no file": the array loaders return null
        // and the others leave their targets unchanged.
        if (ComplieSetting.FetchConfigFromWeb)
        {
            return LoadConfigFromFile(sCfgFileName);
        }
        if (ComplieSetting.FetchConfigFromResource)
        {
            return LoadConfigFromResource(sCfgFileName);
        }
	    return null;
    }

    /// <summary>
    ///     Try to open config file from resource
    /// </summary>
    /// <param name="sCfgFileName">config file name</param>
    /// <returns></returns>
    private static ByteReader LoadConfigFromResource(string sCfgFileName)
    {
        // Resources.Load takes a path without an extension, so "BuffConfig.csv" becomes
        // "BuffConfig". The name must contain a '.': without one, idot is -1 and Substring throws.
        int idot = sCfgFileName.LastIndexOf('.');
        string fileNameNotExt = sCfgFileName.Substring(0, idot);
        TextAsset csvText = Resources.Load<TextAsset>(fileNameNotExt);
        if (csvText != null)
        {
            return new ByteReader(csvText.bytes);
        }
        return null;
    }

    /// <summary>
    ///     Try to open config file
    /// </summary>
    /// <param name="sCfgFileName">config file name</param>
    /// <returns></returns>
    private static ByteReader LoadConfigFromFile(string sCfgFileName)
    {
        // A missing file and an IOException both end as null with a logged warning. Other
        // exception types are not caught here.
        string sFullFileName = GetFullFileName(sCfgFileName);
        ByteReader reader = null;
        try
        {
            if (File.Exists(sFullFileName))
            {
                reader = ByteReader.Open(sFullFileName);
            }
        }
        catch (IOException)
        {
            reader = null;
        }

        if (reader == null)
            RaceDebug.LogWarning(string.Format("Warning: failed to open file: {0}", sFullFileName));
        return reader;
    }
    /// <summary>
    ///     读取固定道具列表的配置
    /// </summary>
    /// <returns></returns>
    public static yyFixedConfigItem[] LoadFixedConfigItems()
    {
        // Needs at least 12 cells per row: seven ints in columns 0 to 6, then five channel
        // weights. Returns null if the file can't be opened, and an empty array if no row
        // qualifies. In every loader, the first cell of a row must be non-empty, because its first
        // character is read.
        ByteReader reader = LoadConfigFile(FixedConfigItemFileName);
        if (reader == null)
        {
            return null;
        }
        BetterList<yyFixedConfigItem> itemList = new BetterList<yyFixedConfigItem>();
        reader.ReadCSV();   //skip first line
        while (reader.canRead)
        {
            BetterList<string> al = reader.ReadCSV();
            if (al == null)
                continue;
            if (al.size < 12) continue;
            if (al[0][0] == ';') continue;  //ignore an annotation line
            yyFixedConfigItem item = new yyFixedConfigItem();
            item.configId = int.Parse(al[0]);
            item.startDistance = int.Parse(al[1]);
            item.minDisInterval = int.Parse(al[2]);
            item.maxDisInterval = int.Parse(al[3]);
            item.probality = int.Parse(al[4]);
            item.needTimes = int.Parse(al[5]);
            item.itemId = int.Parse(al[6]);
            // Always five weights, taken from columns 7 to 11 in order.
            item.channelWeights = new int[5];
            for (int i = 0; i < 5; ++i)
            {
                item.channelWeights[i] = int.Parse(al[7 + i]);
            }
            itemList.Add(item);
        }
        return itemList.ToArray();

    }

    /// <summary>
    /// Stage ids in the file are 1-based and stored at index id-1. Rows with id 0 or below are
    /// dropped. Both manager arrays are rebuilt with length equal to the largest id. Indices
    /// without a row keep distance 100 and range 0, and for a repeated id the later row wins.
    /// Example: rows for stages 1 and 3 give length 3, with index 1 left at 100 and 0.
    /// </summary>
    public static void LoadStageNpcConfig(yyNPCManager npcManager)
    {
        ByteReader reader = LoadConfigFile(StageNpcFileName);
        if (reader == null)
        {
            return;
        }
        BetterList<int> ids = new BetterList<int>();
        BetterList<float> disList = new BetterList<float>();
        BetterList<float> randRangeList = new BetterList<float>();
        reader.ReadCSV();   //skip first line
        while (reader.canRead)
        {
            BetterList<string> al = reader.ReadCSV();
            if (al == null)
                continue;
            if (al.size < 3) continue;
            if (al[0][0] == ';') continue;  //ignore an annotation line
            int stageId = int.Parse(al[0]);
            float dist = float.Parse(al[1]);
            float rnd = float.Parse(al[2]);

            if (stageId > 0)
            {
                ids.Add(stageId-1);
                disList.Add(dist);
                randRangeList.Add(rnd);
            }
        }
        // count ends up as the largest stored index plus one, e.g. indices 0 and 2 give 3.
        int count = 0;
        foreach (int id in ids)
        {
            if (id >= count)
            {
                count = id + 1;
            }
        }
        // If no row had a positive stage id, the manager's existing arrays are left as they are.
        if (count <= 0)
        {
            return;
        }
        npcManager.distanceOfStages = new float[count];
        npcManager.randRangeOfStages = new float[count];
        for (int i = 0; i < count; ++i)
        {
            npcManager.distanceOfStages[i] = 100;
            npcManager.randRangeOfStages[i] = 0;
        }

        for (int i = 0; i < ids.size; ++i)
        {
            int id = ids[i];
            npcManager.distanceOfStages[id] = disList[i];
            npcManager.randRangeOfStages[id] = randRangeList[i];
        }
    }

    /// <summary>
    /// Reads seven columns per row. Column 3 is used only for its sign. Column 4 is cast straight
    /// to EBuffType.
    /// </summary>
    public static yyBuffItem[] LoadBuffConfigs()
    {
        ByteReader reader = LoadConfigFile(BuffConfigFileName);
        if (reader == null)
        {
            return null;
        }
        BetterList<yyBuffItem> itemList = new BetterList<yyBuffItem>();
        reader.ReadCSV();   //skip first line
        while (reader.canRead)
        {
            BetterList<string> al = reader.ReadCSV();
            if (al == null)
                continue;
            if (al.size < 7) continue;
            if (al[0][0] == ';') continue;  //ignore an annotation line
            yyBuffItem item = new yyBuffItem();
            item.buffId = int.Parse(al[0]);
            item.subBuffId = int.Parse(al[1]);
            item.groupId = int.Parse(al[2]);
            int iSign = int.Parse(al[3]);
            // Example: -1 gives a debuff, while 0 or 1 gives a buff.
            item.buffClass = iSign < 0 ? EBuffClass.BC_DeBuff : EBuffClass.BC_Buff;
            item.buffType = (EBuffType)int.Parse(al[4]);
            item.value = float.Parse(al[5]);
            item.baseTime = float.Parse(al[6]);
            itemList.Add(item);
        }
        return itemList.ToArray();
    }

    /// <summary>
    /// Column layout: item id, model name and effect name (kept as raw strings), collider size
    /// x/y/z in columns 3 to 5, collider center x/y/z in 6 to 8, and buff id in 9.
    /// </summary>
    public static yyCommPickupItem.ConfigInfo[] LoadPropInfos()
    {
        ByteReader reader = LoadConfigFile(PropInfoFileName);
        if (reader == null)
        {
            return null;
        }
        BetterList<yyCommPickupItem.ConfigInfo> itemList = new BetterList<yyCommPickupItem.ConfigInfo>();
        reader.ReadCSV();   //skip first line
        while (reader.canRead)
        {
            BetterList<string> al = reader.ReadCSV();
            if (al == null)
                continue;
            if (al.size < 10) continue;
            if (al[0][0] == ';') continue;  //ignore an annotation line
            yyCommPickupItem.ConfigInfo item = new yyCommPickupItem.ConfigInfo();
            item.itemId = int.Parse(al[0]);
            item.modelResName = al[1];
            item.effectResName = al[2];
            item.sizeOfCollider.x = float.Parse(al[3]);
            item.sizeOfCollider.y = float.Parse(al[4]);
            item.sizeOfCollider.z = float.Parse(al[5]);
            item.centerOfCollider.x = float.Parse(al[6]);
            item.centerOfCollider.y = float.Parse(al[7]);
            item.centerOfCollider.z = float.Parse(al[8]);
            item.buffId = int.Parse(al[9]);
            itemList.Add(item);
        }
        return itemList.ToArray();
    }

    /// <summary>
    /// The file is transposed. Each row is one property, keyed by its first cell, and each
    /// following cell belongs to one prefab item in order. A row needs one cell more than there are
    /// items. Example: with three items, "Weight,5,3,2" sets their weights to 5, 3 and 2. Unknown
    /// keys are ignored, and for a repeated key the later row wins.
    /// </summary>
    public static void LoadNormalNpcPrefabsConfig(yyRandomInstantiate npcPrefabs)
    {
        ByteReader reader = LoadConfigFile(NormalNpcPrefabsConfigName);
        if (reader == null)
        {
            return;
        }
        reader.ReadCSV();   //skip first line
        while (reader.canRead)
        {
            BetterList<string> al = reader.ReadCSV();
            if (al == null)
                continue;
            if (al.size < npcPrefabs.items.Length + 1) continue;
            if (al[0][0] == ';') continue;  //ignore an annotation line

            // Keys are matched exactly, including case.
            if (al[0] == "Name")
            {
                for (int i = 0; i < npcPrefabs.items.Length; ++i)
                {
                    npcPrefabs.items[i].name = al[i + 1];
                }
            }
            if (al[0] == "Weight")
            {
                for (int i = 0; i < npcPrefabs.items.Length; ++i)
                {
                    npcPrefabs.items[i].weight = int.Parse(al[i + 1]);
                }
            }
            if (al[0] == "Score")
            {
                for (int i = 0; i < npcPrefabs.items.Length; ++i)
                {
                    npcPrefabs.items[i].score = int.Parse(al[i + 1]);
                }
            }
            if (al[0] == "Mass")
            {
                for (int i = 0; i < npcPrefabs.items.Length; ++i)
                {
                    npcPrefabs.items[i].mass = float.Parse(al[i + 1]);
                }
            }
        }
    }

    /// <summary>
    /// Column 0 is an index into kkAllocSpecialtSation's static arrays, and columns 1 and 2 are
    /// written there. Example: "2,40,3.5" sets weight[2] = 40 and base time[2] = 3.5. An index
    /// outside the arrays matches no i and the row changes nothing.
    /// </summary>
    public static void LoadBoxBuffsConfig()
    {
        ByteReader reader = LoadConfigFile(BoxBuffsConfigName);
        if (reader == null)
        {
            return;
        }
        reader.ReadCSV();   //skip first line
        while (reader.canRead)
        {
            BetterList<string> al = reader.ReadCSV();
            if (al == null)
                continue;
            if (al.size < 3) continue;
            if (al[0][0] == ';') continue;  //ignore an annotation line

			for (int i = 0 ; i < kkAllocSpecialtSation.buffsWeights.Length; ++i)
			{
				if(int.Parse(al[0]).Equals(i))
				{	
					kkAllocSpecialtSation.buffsWeights[i] = int.Parse(al[1]);
					kkAllocSpecialtSation.buffsBaseTime[i] = float.Parse(al[2]);
				}
            }
        }
    }

    /// <summary>
    /// Copies 13 columns from the first row whose id equals vehicleId into the car, then stops. If
    /// no row matches, the car is left unchanged.
    /// </summary>
    public static void LoadVehicleConfig(int vehicleId, yyPlayerVehicle car)
    {
        ByteReader reader = LoadConfigFile(VehicleConfigFileName);
        if (reader == null)
        {
            return;
        }
        reader.ReadCSV();   //skip first line
        while (reader.canRead)
        {
            BetterList<string> al = reader.ReadCSV();
            if (al == null)
                continue;
            if (al.size < 14) continue;
            if (al[0][0] == ';') continue;  //ignore an annotation line
            int id = int.Parse(al[0]);
            if (id != vehicleId) continue;
            car.maxSpeedAttr = float.Parse(al[1]);
            car.accelCoefAttr = float.Parse(al[2]);
            car.oilConsumeSpeedAttr = float.Parse(al[3]);
            car.oilCapacity = float.Parse(al[4]);
            car.turnPerformanceAttr = float.Parse(al[5]);
            car.stabilityAttr = float.Parse(al[6]);
            car.massAttr = float.Parse(al[7]);
            car.jumpSpeed = float.Parse(al[8]);
            car.gravity = float.Parse(al[9]);
            car.maxTurnAngle = float.Parse(al[10]);
            car.turnAngleFollowRate = float.Parse(al[11]);
            car.distanceOfMaxTurnAngle = float.Parse(al[12]);
            car.initialVecolity = float.Parse(al[13]);
            break;
        }
    }

    /// <summary>
    /// The loop does not stop at a match, so every row with this id is applied in file order and
    /// the last one's values remain. If no row matches, the camera is unchanged.
    /// </summary>
    public static void LoadCameraConfig(yyRaceCameraV2 camera, int id)
    {
        ByteReader reader = LoadConfigFile(CameraConfigFileName);
        if (reader == null)
        {
            return;
        }
        reader.ReadCSV();   //skip first line
        while (reader.canRead)
        {
            BetterList<string> al = reader.ReadCSV();
            if (al == null)
                continue;
            if (al.size < 20) continue;
            if (al[0][0] == ';') continue;  //ignore an annotation line

            // Parsed as a float, so "1.0" and "1" both match id 1.
            float lineId = float.Parse(al[0]);

            if (id != lineId) continue;
            camera.pz.minZ = float.Parse(al[1]);
            camera.pz.maxZ = float.Parse(al[2]);
            camera.pz.speedCoef = float.Parse(al[3]);
            camera.pz.accelCoef = float.Parse(al[4]);
            camera.pz.additionAccelCoef = float.Parse(al[5]);
            camera.pz.followSpeed = float.Parse(al[6]);
            camera.pfov.minFov = float.Parse(al[7]);
            camera.pfov.maxFov = float.Parse(al[8]);
            camera.pfov.speedCoef = float.Parse(al[9]);
            camera.pfov.accelCoef = float.Parse(al[10]);
            camera.pfov.additionAccelCoef = float.Parse(al[11]);
            camera.pfov.followSpeed = float.Parse(al[12]);
            camera.py.minY = float.Parse(al[13]);
            camera.py.followRate = float.Parse(al[14]);
            camera.py.followSpeed = float.Parse(al[15]);
            camera.px.followRate = float.Parse(al[16]);
            camera.px.followSpeed = float.Parse(al[17]);
            camera.pxAngle.value = float.Parse(al[18]);
            camera.pxAngle.followSpeed = float.Parse(al[19]);
        }
    }

    /// <summary>
    /// Only the first valid row is used. Writing goes through SystemConfigTemp's property setters,
    /// which store the values without triggering another load.
    /// </summary>
    public static void LoadSystemConfigTemp()
    {
        ByteReader reader = LoadConfigFile(SystemConfigTempFileName);
        if (reader == null)
        {
            return;
        }
        reader.ReadCSV();   //skip first line
        while (reader.canRead)
        {
            BetterList<string> al = reader.ReadCSV();
            if (al == null)
                continue;
            if (al.size < 2) continue;
            if (al[0][0] == ';') continue;  //ignore an annotation line 
            SystemConfigTemp.vehicleId = int.Parse(al[0]);
            SystemConfigTemp.roadTypeId = int.Parse(al[1]);
            break;
        }
    }
}
