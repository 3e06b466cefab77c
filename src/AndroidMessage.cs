/*
 * Converts Android key presses and Unity application lifecycle callbacks into static events that
 * other code can subscribe to. Update polls the Escape and Home keys on each frame and raises the
 * key events only on Android. OnApplicationPause raises onPause or onResume when receiveOnPause is
 * set. OnExit logs its argument and raises OnGameExit.
 */
using UnityEngine;



public class AndroidMessage : MonoBehaviour {
	

	public delegate void AndroidBackKeyUpNotify();

	public delegate void AndroidHomeKeyUpNotify();
	/// <summary>
	/// Android键退出的通知
	/// </summary>
	public static event AndroidBackKeyUpNotify onBackKeyUp;

	public static event AndroidHomeKeyUpNotify onHomeKeyUp;

	public delegate void AndroidOnPauseNotify();
	
  /// <summary>
  /// Assigned in Awake, so it stays null until a component has woken; if several components exist,
  /// the last to run Awake wins.
  /// </summary>
  public static AndroidMessage instance;
	
	/// <summary>
	/// 接收游戏暂停与恢复的事件
	/// </summary>
	public bool receiveOnPause = false;
	
	/// <summary>
	/// Static events belong to the type, not to the component, so subscribers stay attached after
	/// the component is destroyed unless they unsubscribe themselves.
	/// </summary>
	public static event AndroidOnPauseNotify onPause;
	
	public delegate void AndroidOnResumeNotify();
	
	public static event AndroidOnResumeNotify onResume;
	
	public delegate void AndroidOnExitNotify();
	
	public static event AndroidOnExitNotify OnGameExit;
	
	
	void Awake()
	{
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		// Both key events are raised only when a subscriber exists, as OnExit does.
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape) && onBackKeyUp != null)
		{
			onBackKeyUp();
		}
		
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Home) && onHomeKeyUp != null)
		{
			onHomeKeyUp();
		}
		
		
	}

	/** 接收调用支付平台SDK成功的消息 */
	public void ReceivePayMessage(string msg)
	{
		// Only logs the message; no event or other state is touched.
		RaceDebug.Log ("-----------------Receive Android Message" + msg );
	}
	
	public void OnBackKeyPress(string msg)
	{
	}
	
	
	public void OnExit(string msg)
	{
		RaceDebug.Log ("OnExit " + msg);
		if(OnGameExit != null)
		{
			OnGameExit();
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		RaceDebug.Log(string.Format("------AndroidMessage OnApplicationPause={0}", pauseStatus));
		// receiveOnPause defaults to false, so pause and resume events are raised only when it is
		// turned on; the log line above runs either way.
		if(!receiveOnPause)
		{
			return;
		}
		if(pauseStatus)
		{
            if (onPause != null)
            {
                onPause();
            }
		}else
		{
            if (onResume != null)
            {
                onResume();
            }
		}
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
		RaceDebug.Log (string.Format("------AndroidMessage OnApplicationFocus={0}", focusStatus));	
	}
	
}
