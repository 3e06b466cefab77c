// Stand-in for NGUI 3's UIToggle: a checkbox or tab with an on/off value. Toggles with the same
// non-zero group are exclusive (turning one on turns the others off, and one of the group cannot
// be turned off directly unless optionCanBeNone). A change runs onChange with UIToggle.current
// set. Before Start the value only sets startsActive; Start applies it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static BetterList<UIToggle> list = new BetterList<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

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
            else if (group == 0 || value || optionCanBeNone)
            {
                Set(value);
            }
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        if (mStarted)
        {
            return;
        }
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            return;
        }
        if (mIsActive == state)
        {
            return;
        }

        if (group != 0 && state)
        {
            for (int i = 0; i < list.size;)
            {
                UIToggle other = list[i];
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
                // Set may have changed the list; go on only when this entry is still in place.
                if (i < list.size && list[i] != other)
                {
                    continue;
                }
                ++i;
            }
        }

        mIsActive = state;

        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}
