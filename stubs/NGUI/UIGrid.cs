// Stand-in for NGUI 3's UIGrid: lays its children out in one row of 200-wide cells. It lays them
// out on its first frame, or when repositionNow is set or it is enabled again, and then turns
// itself off until asked again.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                enabled = true;
            }
        }
    }

    protected virtual void Update()
    {
        Reposition();
        enabled = false;
    }

    /// <summary>The children to lay out, in layout order.</summary>
    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            list.Add(myTrans.GetChild(i));
        }
        return list;
    }

    /// <summary>Puts each child at its cell: x grows to the right; z is kept.</summary>
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            t.localPosition = new Vector3(200f * i, 0f, t.localPosition.z);
        }
    }
}
