// Stand-in for NGUI 3's UIInput: a text field. The value (null is kept as "") is shown on its
// label. Submit runs onSubmit with UIInput.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string newValue = value ?? "";
            if (mValue != newValue)
            {
                mValue = newValue;
                if (label != null)
                {
                    label.text = newValue;
                }
            }
        }
    }

    public void Submit()
    {
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onSubmit);
            current = null;
        }
    }
}
