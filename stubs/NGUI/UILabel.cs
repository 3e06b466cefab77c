// Stand-in for NGUI 3's UILabel: holds its text (null is kept as ""); renders nothing.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            string newText = value ?? "";
            if (mText != newText)
            {
                mText = newText;
                MarkAsChanged();
            }
        }
    }
}
