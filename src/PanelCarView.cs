using UnityEngine;

public class PanelCarView : MonoBehaviour
{

	public static PanelCarView instance;

	public GameObject returnBtn;
	void Awake ()
	{
		instance = this;
		if (returnBtn) {
			UIEventListener.Get (returnBtn).onClick = ReturnClick;	
		}
	
	}

	void OnEnable ()
	{
		// OnDisable clears the instance, so it is set again each time the panel is shown.
		instance = this;
		// Re-registers Hide as the shop's car close callback on every enable.
		GaragePanels.instance.panelShop.SetCloseNotify (3, Hide);
	}

	public void Show ()
	{
		gameObject.SetActive (true);
	}

	public void Hide ()
	{
		gameObject.SetActive (false);	
	}

	void OnDisable ()
	{
		instance = null;
	}

	void ReturnClick (GameObject go)
	{
		GarageButtons.instance.ShowCarView (false);
	}
}
