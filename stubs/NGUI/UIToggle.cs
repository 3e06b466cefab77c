// Stand-in for NGUI 3's UIToggle: a checkbox or tab with an on/off value. Before Start the value
// only sets startsActive; Start applies it.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool startsActive = false;

    bool mIsActive = true;
    bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else
            {
                mIsActive = value;
            }
        }
    }

    void Start()
    {
        if (mStarted)
        {
            return;
        }
        mIsActive = startsActive;
        mStarted = true;
    }
}
