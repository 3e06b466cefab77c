using UnityEngine;

public class TorreTraTest : MonoBehaviour {
	void Awake()
	{
		// Runs in Awake so race data is loaded before any Start method runs.
		NormalRaceInfo.Init();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
