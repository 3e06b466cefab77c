// Stand-in for NGUI 3's UIRect: the base of widgets; knows its parent rectangle and an alpha.
// Nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>The nearest UIRect above this one in the hierarchy, or null.</summary>
    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect rect = t.GetComponent<UIRect>();
                if (rect != null)
                {
                    return rect;
                }
            }
            return null;
        }
    }

    public abstract float alpha { get; set; }
}
