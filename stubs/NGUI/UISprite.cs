// Stand-in for NGUI 3's UISprite: holds the atlas sprite name; renders nothing.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (mSpriteName != value)
            {
                mSpriteName = value;
                MarkAsChanged();
            }
        }
    }
}
