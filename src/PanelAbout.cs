/*
 * Shows an about panel filled with company, app, version, service and device details. While it is
 * enabled, UI state is paused and UI effects are switched off. Closing plays a cancel sound,
 * destroys the panel and then calls any CloseNotify subscriber.
 */
using System;
using UnityEngine;

public class PanelAbout : MonoBehaviour
{

	public UILabel comName;
	public UILabel appName;
	public UILabel version;
	public UILabel service;
	public UILabel deviceId;
	public UILabel degradation;

	public GameObject closeButton;

	public delegate void CloseHandler ();
	public CloseHandler CloseNotify;

	void Awake ()
	{
		try{
			UIEventListener.Get (closeButton).onClick = CloseClick;
		}
		catch (Exception exp){
			RaceDebug.LogWarning ("InitEventListener error!" + exp.StackTrace);	
		}
	}

	void OnEnable ()
	{
		UIStateManager.Pause ();
		UIEffectManager.SetAllEffectState (false);
	}
	
	void CloseClick (GameObject go)
	{
		UIAudioManager.PlaySoundEffect (UISoundEffectType.S_BUTTON_CANCEL);
		Hide ();
	}

	void Start ()
	{
		comName.text = OSHelper.GetComName ();
		appName.text = TextAssetRead.GetStringByKey ("About_App_Name",OSHelper.GetAppName ());
		version.text = TextAssetRead.GetStringByKey ("About_Version", OSHelper.GetVersionName ());
		deviceId.text = TextAssetRead.GetStringByKey ("About_DeviceId", OSHelper.GetAndroidId ());
		service.text = OSHelper.GetService ();
		string comeName = OSHelper.GetComName ();
		// Keeps only the text after a fullwidth colon when the name splits into exactly two parts,
		// so "A：B" becomes "B"; any other name is used whole.
		string[] names = comeName.Split ("：".ToCharArray ());
		if(names.Length == 2){
			comeName = names[1];	
		}
		degradation.text = TextAssetRead.GetStringByKey ("About_Degradation", comeName);
	}
	
	void OnDisable ()
	{
		UIEffectManager.SetAllEffectState (true);
		UIStateManager.Resume ();
	}
	
	public void Hide ()
	{
		// Destroy takes effect at the end of the frame, so CloseNotify still runs here, and
		// OnDisable then resumes UI state and effects.
		Destroy (gameObject);
		if (CloseNotify != null) {
			CloseNotify ();	
		}
	}

	public void Show ()
	{
		gameObject.SetActive (true);
	}
}
