using UnityEngine;

public class PanelCarView : MonoBehaviour
{

	public static PanelCarView instance;

	public GameObject returnBtn;
	void Awake ()
	{
		// Awake runs once but OnDisable clears this, so instance stays null after the first hide,
		// even if the panel is shown again.
		instance = this;
		if (returnBtn) {
			UIEventListener.Get (returnBtn).onClick = ReturnClick;	
		}
	
	}

	void OnEnable ()
	{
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
