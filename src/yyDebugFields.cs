/*
 * Editor-only diagnostics run from the component's context menu. One entry logs the index and name
 * of each field that reflection returns for the player vehicle type, one logs the platform and
 * data paths, and one opens a web page.
 */
using UnityEngine;
using System.Reflection;

public class yyDebugFields : MonoBehaviour 
{
	void Start () 
	{
	}

	void PrintFields(System.Type t)
	{
		// The flags request public and non-public fields, both instance and static.
		FieldInfo[] fields = t.GetFields(BindingFlags.Public
										| BindingFlags.NonPublic
			                          	| BindingFlags.Instance
			                          	| BindingFlags.Static);

		for(int i = 0; i < fields.Length; ++ i)
		{
			FieldInfo fi = fields[i];
			RaceDebug.Log(string.Format("i={0} name={1}", i, fi.Name));
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	[ContextMenu("Test 1")]
	void Test01()
	{
		PrintFields(typeof(yyPlayerVehicle));
	}

	[ContextMenu("Test 2")]
	void Test02()
	{
		RaceDebug.Log(Application.platform);
		RaceDebug.Log(Application.dataPath);
		RaceDebug.Log(Application.persistentDataPath);
	}

	[ContextMenu("Test 3")]
	void Test03()
	{
		Application.OpenURL("http://unity3d.com/");
	}
}
