using UnityEngine;

/// <summary>
/// Small helpers shared by the race scripts.
/// </summary>
public static class yyTools
{
    /// <summary>
    /// Clones prefab under parent, keeping the prefab's own local pose. A null prefab gives null.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Transform parent)
    {
        if (prefab == null)
        {
            return null;
        }
        return Instantiate(prefab, parent, prefab.transform.localPosition);
    }

    /// <summary>
    /// Clones prefab under parent at localPos, keeping the prefab's local rotation and scale.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Transform parent, Vector3 localPos)
    {
        if (prefab == null)
        {
            return null;
        }
        Transform src = prefab.transform;
        GameObject inst = (GameObject)Object.Instantiate(prefab);
        Transform trans = inst.transform;
        trans.parent = parent;
        trans.localPosition = localPos;
        trans.localRotation = src.localRotation;
        trans.localScale = src.localScale;
        return inst;
    }
}
