// Stand-in for NGUI 3's UIButtonColor: the button state (normal, hover, pressed, disabled).
// NGUI's OnPress message puts an enabled button into Pressed and back to Normal; the colour
// change itself is not drawn.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Pressed,
        Disabled,
    }

    protected State mState = State.Normal;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            SetState(isPressed ? State.Pressed : State.Normal, false);
        }
    }
}
