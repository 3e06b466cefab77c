/*
 * Shows, hides and reports the active state of its own GameObject.
 */
using UnityEngine;

public class PanelMask : MonoBehaviour
{

	public bool IsShow ()
	{
		return gameObject.activeSelf;
	}

	public void Show ()
	{
		gameObject.SetActive (true);
	}

	public void Hide ()
	{
		gameObject.SetActive (false);	
	}
}
