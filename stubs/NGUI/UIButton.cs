// Stand-in for NGUI 3's UIButton: a button state that can be enabled or disabled. Disabling goes
// through the collider when the button has one (it then gets no touches), else through the
// component itself.
using UnityEngine;

public class UIButton : UIButtonColor
{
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
}
