/*
 * Loads a small holder prefab from Resources by name and returns the real prefab referenced by its
 * yyRaceResourceProxy component. The caller gets null, with a warning logged, when the resource,
 * the component or the reference is missing.
 */
using UnityEngine;

/// <summary>
/// 用于动态加载资源用的代理脚本
/// </summary>
public class yyRaceResourceProxy : MonoBehaviour {

    /// <summary>
    /// 源prefab
    /// </summary>
    public GameObject sourcePrefab;

    /// <summary>
    /// 返回prefab实例
    /// </summary>
    /// <returns></returns>
    public static GameObject GetSourcePrefab(string resName) {
        // This yields the asset itself, not a scene instance. Nothing is instantiated here, so the
        // caller instantiates the returned prefab.
        GameObject go = Resources.Load<GameObject>(resName);
        if (go == null) {
            RaceDebug.LogWarning(string.Format("Warning: can't load game object with name [{0}] from resources", resName));
            return null;
        }

        yyRaceResourceProxy proxy = go.GetComponent<yyRaceResourceProxy>();
        if (proxy == null) {
            RaceDebug.LogWarning(string.Format("Warning: resource with name [{0}] hasn't componet [{1}]", resName, typeof(yyRaceResourceProxy).Name));
            NGUITools.Destroy(go);
            return null;
        }

        // The returned object is the referenced prefab, not the holder that was loaded.
        GameObject prefab = proxy.sourcePrefab;
        if (prefab == null) {
            RaceDebug.LogWarning(string.Format("Warning: sourcePrefab is null. resource name = [{0}], componet type = [{1}]", resName, typeof(yyRaceResourceProxy).Name));
            NGUITools.Destroy(go);
            return null;
        }

        return prefab;
    }
	
}
