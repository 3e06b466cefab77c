/*
 * Pause panel. Showing it sets the time scale to zero and tells NormalRaceInfo the game is paused.
 * Continuing hides it and, if no countdown exists yet, clones the in-game panel's PanelReady
 * template under that panel to run the resume countdown.
 */
using UnityEngine;
using System;

public class PanelPause : MonoBehaviour
{
    public GameObject rePlayButton;
    public GameObject backHallButton;

    void Awake()
    {
        // InGameButtons.instance must already be set when this Awake runs, or this line throws.
        UIEventListener.Get(rePlayButton).onClick = InGameButtons.instance.RePlayClick;
        UIEventListener.Get(backHallButton).onClick = InGameButtons.instance.ReturnHallClick;
    }

    public void ShowPausePanel()
    {
        Time.timeScale = 0;
        this.gameObject.SetActive(true);

        NormalRaceInfo.PauseGame();
    }

    public void ContinueGameClick()
    {
        this.gameObject.SetActive(false);
        //do continue game;
        if (PanelReady.instance == null)
        {
            // The clone is reparented, then reset to zero position and unit scale to sit at the
            // panel's origin; isWithOutGo is set before activation so its Start picks the resume
            // countdown.
            GameObject ob = UnityEngine.Object.Instantiate(PanelInGame.instance.panelReady.gameObject) as GameObject;
            PanelReady pr = ob.GetComponent<PanelReady>();
            pr.gameObject.transform.parent = PanelInGame.instance.gameObject.transform;
            pr.gameObject.transform.localPosition = Vector3.zero;
            pr.gameObject.transform.localScale = Vector3.one;
            pr.isWithOutGo = true;
            pr.gameObject.SetActive(true);
        }
    }
}
