/*
 * Help panel that turns all UI effects off and pauses UI state while it is enabled, restores both
 * when it is disabled, and destroys itself on close.
 */
using UnityEngine;


/// <summary>
/// 帮助界面
/// </summary>
public class PanelHelp : MonoBehaviour 
{
      public UILabel text;                //ele
      public UIButton close;                  //ele
      public static PanelHelp instance;
      void OnEnable()
      {
          UIEffectManager.SetAllEffectState(false);
          UIStateManager.Pause();
      }

      void OnDisable()
      {
          UIEffectManager.SetAllEffectState(true);
          UIStateManager.Resume();
      }
    void Start () 
    {
        instance = this;
        UIEventListener.Get(close.gameObject).onClick = CloseClick;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}


    private void CloseClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect( UISoundEffectType.S_BUTTON_CANCEL );
        // Destroying the object disables it, which runs OnDisable and resumes the paused state.
        Destroy(gameObject);
        instance = null;
    }
}
