// Stand-in for NGUI 3's UIProgressBar: a value from 0 to 1 (clamped). A change runs onChange.
// The bar itself is not drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float before = mValue;
            mValue = Mathf.Clamp01(value);
            if (before != mValue)
            {
                EventDelegate.Execute(onChange);
            }
        }
    }
}
