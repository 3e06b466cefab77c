using UnityEngine;

/// <summary>
/// 障碍物Prefab配置的脚本
/// </summary>
public class yyCommRoadBlockItem : MonoBehaviour 
{
	/// <summary>
	/// Empty; the class only marks obstacle prefabs.
	/// </summary>
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
