/*
 * A notice popup that stores itself in the static instance on Awake and clears it when disabled,
 * pausing UI state while enabled. Closing turns effects back on, destroys the panel and then fires
 * the optional CloseNotify callback.
 */
using UnityEngine;
using race.cfg;

public class PanelNoticeTips : MonoBehaviour
{
	public static PanelNoticeTips instance;
	public UIButton closeBtn; 
	public UILabel noticeLabel;
	public CloseHandler CloseNotify;


	
	private void Awake()
	{
		instance = this;
		UIEventListener.Get(closeBtn.gameObject).onClick = this.CloseClick;
		UIEffectManager.SetAllEffectState(false);
	}
	
	private void OnEnable()
	{
		UIStateManager.Pause();
	}
	
	private void OnDisable()
	{
		UIStateManager.Resume();
		instance = null;
	}
	
	private void Update()
	{
	}


	

	private void CloseClick(GameObject go)
	{
		UIEffectManager.SetAllEffectState(true);
		GameObject.Destroy(this.gameObject);
		if(this.CloseNotify != null)
			CloseNotify();
	}
	
	private void Show()
	{
		this.gameObject.SetActive(true);
	}
	
	private void Hide()
	{
		this.gameObject.SetActive(false);
	}
	
	public delegate void CloseHandler();
}
