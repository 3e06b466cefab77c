// Stand-in for NGUI 3's NGUITools: adding children, (de)activating hierarchies, destroying objects.
// Sound is not played.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A copy of the prefab placed under the parent with a local identity pose, on the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// Activates or deactivates the object. When activating an object whose children are all
    /// inactive (the older whole-tree scheme), the children are activated the same way.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null)
        {
            return;
        }
        if (state)
        {
            Activate(go.transform);
        }
        else
        {
            go.SetActive(false);
        }
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        int count = t.childCount;
        for (int i = 0; i < count; ++i)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                return;
            }
        }
        for (int i = 0; i < count; ++i)
        {
            Activate(t.GetChild(i));
        }
    }

    /// <summary>Destroys the object at the frame's end; a GameObject leaves its parent at once.</summary>
    public static void Destroy(Object obj)
    {
        if (obj != null)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.parent = null;
            }
            Object.Destroy(obj);
        }
    }

    /// <summary>Sound is not played here: nothing is played and no source is given.</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        return null;
    }
}
