// Stand-in for NGUI 3's UIWidget: holds colour and alpha as set; renders nothing.
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor != value)
            {
                mColor = value;
                MarkAsChanged();
            }
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            if (mColor.a != value)
            {
                mColor.a = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>Asks for a redraw; nothing is drawn here.</summary>
    public virtual void MarkAsChanged() { }

    /// <summary>Sizes the widget to its content; there is no content to measure here.</summary>
    public virtual void MakePixelPerfect() { }
}
