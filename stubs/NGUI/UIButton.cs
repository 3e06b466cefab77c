// Stand-in for NGUI 3's UIButton: a button state plus the onClick delegate list, run by NGUI's
// OnClick message while the button is enabled. Disabling goes through the collider when the
// button has one (it then gets no touches), else through the component itself.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public string normalSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public override bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled != value)
            {
                Collider col = GetComponent<Collider>();
                if (col != null)
                {
                    col.enabled = value;
                }
                else
                {
                    enabled = value;
                }
                SetState(value ? State.Normal : State.Disabled, false);
            }
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
