/*
 * Wires the in-race buttons to pause, replay and return-to-hall actions. While the race is still
 * running, replay and return first ask for confirmation through the shared message box; once the
 * race has ended they act at once. Awake and OnEnable set a static instance and OnDisable clears
 * it, so the pause panel can reach these handlers.
 */
using System;
using UnityEngine;
public class InGameButtons : MonoBehaviour
{
    public static InGameButtons instance;
    public UIButton pauseButton;

    void Awake() 
    {
        instance = this;
        InitEventListener();
    }
    void OnEnable() 
    {
        instance = this;
    }
    void OnDisable() 
    {
        instance = null;
    }

    private void InitEventListener()
    {
        try
        {
            // An unassigned pauseButton throws here; the error is logged and Awake goes on with no
            // pause handler attached.
            UIEventListener.Get(pauseButton.gameObject).onClick = PauseClick;
        }
        catch(Exception e) 
        {
            RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
        }
    }
    public void PauseClick(GameObject go) 
    {
        InGamePanels.instance.panelPause.ShowPausePanel();
    }

    public void ShareClick(GameObject go)
    {
    }
    public void RePlayClick(GameObject go)
    {
        if (!IsGameEnd())
        {
            MessageBox mb = InGamePanels.instance.messageBox;
            mb.cancelButton.gameObject.SetActive(true);
            mb.Show(true);
            mb.SetContent("IG_ReplayTip");
            mb.SetSureNotify(RePlay);
        }
        else
        {
            RePlay();
        }
    }
    static void RePlay() 
    {
        Application.LoadLevel(1);
        NormalRaceInfo.RePlay();
    }

    public void ReturnHallClick(GameObject go)
    {
        if (!IsGameEnd())
        {
            MessageBox mb = InGamePanels.instance.messageBox;
            mb.cancelButton.gameObject.SetActive(true);
            mb.Show(true);
            mb.SetContent("IG_ReturnTip");
            mb.SetOkClick(ExitOkClick);
        }
        else
        {
            ReturnHallSure();
        }
    }

    void ExitOkClick(GameObject go)
    {
        ReturnHallSure();
    }
    void ReturnHallSure()
    {
        Application.LoadLevel(1);
        NormalRaceInfo.ReturnHall();
    }

    /// <summary>
    /// The race counts as ended only when both values are spent. Gas 0 with speed 5 still counts as
    /// running, so replay and return ask for confirmation.
    /// </summary>
    public static bool IsGameEnd()
    {
        if (NormalRaceInfo.currentGas <= 0 && NormalRaceInfo.currentSpeed <= 0)
        {
            return true;
        }
        return false;
    }
}
