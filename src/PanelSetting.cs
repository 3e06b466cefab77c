/*
 * Drives a settings panel: sliders for music and sound-effect volume, on/off button pairs for the
 * eye-care (night mode) and high-performance flags, a service label that opens a dial, a version
 * label and an optional more-games button. Awake wires the click handlers and caches the
 * GameSetting from SettingDataManager, and Start copies the stored values into the widgets. Each
 * toggle handler flips a flag on that GameSetting, saves through SettingDataManager and redraws
 * the matching On/Off pair. Show pauses UI state and Hide resumes it, and while enabled the panel
 * registers Hide with the garage shop so that opening the shop closes it.
 */
using UnityEngine;

public class PanelSetting : MonoBehaviour
{
    public UIButton backButton;
    public UISlider soundSlider;
    public UISlider musicSlider;
    
    public GameObject eyeCareOn;
    public GameObject eyeCareOff;

    public GameObject takeHeartOn;
    public GameObject takeHeartOff;

    public GameObject gamePerforOn;
    public GameObject gamePerforOff;

    public GameObject moreGameBtn;

    public UILabel serviceLabel;
    public GameObject serviceTel;

    public UILabel version;

    /// <summary>
    /// Cached in Awake from SettingDataManager.gameSetting; the toggle handlers write to it before
    /// calling SettingDataManager.Save.
    /// </summary>
    private GameSetting gameSetting;

    public TweenAlpha alphaAnim;

    private void Awake()
    {
        InitEventListener();
        gameSetting = SettingDataManager.gameSetting;
    }

    private void OnEnable()
    {
        if (GaragePanels.instance)
        {
            // Registers 4 as the shop's return index and Hide as its close handler, so opening the
            // shop hides this panel and closing the shop passes 4 to ShowPanelByShop.
            GaragePanels.instance.panelShop.SetCloseNotify(4, Hide);
        }
        // Rewinds the fade so it replays on every enable, not just the first one.
        alphaAnim.ResetToBeginning();
        alphaAnim.PlayForward();
    }

    void Start()
    {
        ShowEyeCareState();
        ShowTakeHeartState();
        SetHightPer();

        musicSlider.value = (float)SettingDataManager.gameSetting.musicEffect;
        soundSlider.value = (float)SettingDataManager.gameSetting.soundEffect;

        version.text = TextAssetRead.GetStringByKey("About_Version", OSHelper.GetVersionName());
        serviceLabel.text = OSHelper.GetService();


        if (OSHelper.ShowMoreGame())
        {
            NGUITools.SetActive(moreGameBtn, true);
        }
        else
        {
            NGUITools.SetActive(moreGameBtn, false);
        }
    }

    /// <summary>
    /// Applies the music slider to the background-music volume (skipped when no UIAudioManager
    /// exists), stores it in musicEffect and saves, so each change is written straight away.
    /// </summary>
    public void SetSoundValue()
    {
        if (UIAudioManager.instance != null)
        {
            UIAudioManager.instance.SetBackMusicVolum(musicSlider.value);
        }

        SettingDataManager.gameSetting.musicEffect = musicSlider.value;
        SettingDataManager.Save();
    }

    public void SetSoundEffectValue()
    {
        if (UIAudioManager.instance != null)
        {
            UIAudioManager.instance.SetSouneEffectVolum(soundSlider.value);
        }

        // Also sets the xlPlaySound volume directly, whether or not a UIAudioManager is present.
        xlPlaySound.volume = soundSlider.value;

        SettingDataManager.gameSetting.soundEffect = soundSlider.value;
        SettingDataManager.Save();
    }

    private void InitEventListener()
    {
        // One try covers every registration: if a reference is unassigned, the registrations after
        // it are skipped and only an error is logged.
        try
        {
            UIEventListener.Get(backButton.gameObject).onClick = BackClick;
            // The On object is the one visible while the flag is true, so clicking it turns the
            // flag off and clicking Off turns it on; the performance pair below follows the same
            // scheme.
            UIEventListener.Get(eyeCareOn).onClick = CloseEyeCareClick;
            UIEventListener.Get(eyeCareOff).onClick = OpenEyeCareClick;
            
            UIEventListener.Get(gamePerforOn).onClick = CloseHightPer;
            UIEventListener.Get(gamePerforOff).onClick = OpenHightPer;
            UIEventListener.Get(serviceTel).onClick = OpenDial;

            UIEventListener.Get(moreGameBtn).onClick = MoreGameClick;
        }
        catch (System.Exception e)
        {
            RaceDebug.LogError("Init listener error!" + e.Message);
        }
    }

    void MoreGameClick(GameObject go)
    {
        OSHelper.MoreGameClick();
    }

    void OpenDial(GameObject go)
    {
        OSHelper.ShowDial(OSHelper.GetService());
    }

    void OpenHightPer(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        gameSetting.hightPerfor = true;
        SettingDataManager.Save();

        SetHightPer();
    }
    void CloseHightPer(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        gameSetting.hightPerfor = false;
        SettingDataManager.Save();

        SetHightPer();
    }

    void SetHightPer()
    {
        if (gameSetting.hightPerfor)
        {
            gamePerforOn.SetActive(true);
            gamePerforOff.SetActive(false);
        }
        else
        {
            gamePerforOn.SetActive(false);
            gamePerforOff.SetActive(true);
        }
    }

	/// <summary>
	/// Clears the setting state in UIPanelStateManager before Hide resumes UI state.
	/// </summary>
	void BackClick (GameObject go)
	{
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);
        UIPanelStateManager.ShowSetting(false);
        Hide();
	}

    void OpenTakeHeartClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        gameSetting.nightModel = true;
        ShowTakeHeartState();
    }

    void CloseTakeHeartClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        PlayerPrefs.SetInt("takeHeart", 1);
        ShowTakeHeartState();
    }

    void OpenEyeCareClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        gameSetting.nightModel = true;
        SettingDataManager.Save();

        ShowEyeCareState();
    }

    void CloseEyeCareClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        gameSetting.nightModel = false;
        SettingDataManager.Save();

        ShowEyeCareState();
    }

    public void ShowEyeCareState()
    {
        if (!gameSetting.nightModel)
        {
            eyeCareOn.SetActive(false);
            eyeCareOff.SetActive(true);
        }
        else
        {
            eyeCareOff.SetActive(false);
            eyeCareOn.SetActive(true);
        }
    }

    public void ShowTakeHeartState()
    {
    }

    public void Show()
    {
        this.gameObject.SetActive(true);

        //show setting 
        UIPanelStateManager.ShowSetting(true);
        UIStateManager.Pause();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        // GaragePanels may be absent, in which case only the panel's active state and the UI state
        // change.
        if (GaragePanels.instance)
        {
            GaragePanels.instance.HideDark();
        }
        UIStateManager.Resume();
    }
}
