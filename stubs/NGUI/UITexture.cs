// Stand-in for NGUI 3's UITexture: a widget showing a texture; renders nothing.
using UnityEngine;

public class UITexture : UIBasicSprite
{
}
