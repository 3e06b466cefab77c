using UnityEngine;

/// <summary>
/// Fog and sky of a road tile, set in the inspector; yyFogAndSky applies it when the tile is
/// allocated.
/// </summary>
public class yyFogAndSkySetting : MonoBehaviour
{
	public bool fogEnable;
	public Color fogColor;
	public float fogDensity;
	public float fogStartDistance;
	public float fogEndDistance;
	public Texture2D skyTex;
}
