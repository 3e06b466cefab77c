/*
 * On start, optionally downloads each config file listed by RaceDesignTimeConfig, writes it to
 * disk, and then begins loading the scene named by levelName. The downloads run one after another,
 * and a failed one is logged and skipped without stopping the rest.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelAsyncAuto : MonoBehaviour
{
    public string levelName;   
    
    private void Start()
    {
        StartCoroutine(LoadConfigAndLevelSync());
    }
    
    private IEnumerator LoadConfigAndLevelSync()
    {
        // Restores normal time so a paused timeScale of 0 does not carry into the loading;
        // configLoaded is cleared before the files are refreshed.
        Time.timeScale = 1f;
		SystemConfigTemp.configLoaded = false;
        if(ComplieSetting.FetchConfigFromWeb)
        {
            foreach(RaceDesignTimeConfig.StorageInfo info in RaceDesignTimeConfig.GetConfigStorageInfos())
            {
                WWW web = new WWW(info.url);
                yield return web;
                if (!string.IsNullOrEmpty(web.error))
                {
                    RaceDebug.LogWarning(string.Format("Error while download {0} with error info '{1}'",info.fileName, web.error));
                    continue;
                }
                RaceDesignTimeConfig.EnsurePathExists(info.pathName);
                RaceDesignTimeConfig.WriteBytesToFile(info.fullFileName, web.bytes);
            }
        }
        
        // An empty levelName only refreshes the config and stays in the current scene.
        if (!string.IsNullOrEmpty(levelName))
        {
            Application.LoadLevelAsync(levelName);
        }
        yield return null;
    }
}
