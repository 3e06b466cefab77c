/*
 * Toggles the garage screen's panels between mutually exclusive views through static calls on a
 * single live instance. Awake and OnEnable register the instance, OnDisable clears it, and Start
 * caches the garage panel and button singletons. Each Show method returns without effect until all
 * three references exist. With state true it hides the main view for its own view; with false it
 * restores the main view.
 */
using UnityEngine;
using core;

public class UIPanelStateManager : MonoBehaviour
{
    private GaragePanels garagePanels;
    private GarageButtons garageButtons;

	/// <summary>
	/// Null while the component is disabled, so static calls made then do nothing.
	/// </summary>
	public static UIPanelStateManager instance { get; private set; }

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
        // These are read in Start rather than Awake, so the other singletons are likely registered
        // already. Until Start runs, every Show method exits early.
        garagePanels = GaragePanels.instance;
        garageButtons = GarageButtons.instance;
	}

    private void OnDisable()
    {
		instance = null;
    }

    private void OnEnable()
    {
		instance = this;
    }

    public static void ShowStartGame(bool state)
    {
		if(instance == null)
			return;
		
        if ( instance.garagePanels == null )
			return;

        if ( instance.garageButtons == null )
			return;

        // The settings button is visible only when state is false, for example hidden while the
        // power-up panel is open.
        xlNGUITools.SetActive ( instance.garageButtons.settingButton, state ? false : true );
		
		if(state)
		{
            instance.garagePanels.panelMore.Hide();
            // The back button is given PanelPowerUpToMain as the way back out of the power-up
            // view.
            instance.garagePanels.panelNavgator.ShowBackButton(instance.garageButtons.PanelPowerUpToMain);
            instance.garagePanels.panelPowerUp.Show();
		}
		else
		{
            instance.garagePanels.panelPowerUp.HideReturnButton();
            instance.garagePanels.panelMore.Show();
            instance.garagePanels.panelNavgator.ShowUserInfo();
            instance.garagePanels.panelNavgator.HideBackReturn ();
            instance.garagePanels.panelMain.ShowButton();
		}
    }

    public static void ShowPanelLottery(bool state)
    {
		if(instance == null)
			return;
		
        if ( instance.garagePanels == null )
			return;

        if ( instance.garageButtons == null )
			return;

        instance.garageButtons.settingButton.gameObject.SetActive( state ? false : true );

        if (state)
        {
            instance.garagePanels.panelMain.Hide();
            instance.garagePanels.panelMore.Hide();
            instance.garagePanels.panelLottery.Show();
        }
        else
        {
            instance.garagePanels.panelMain.Show();
            instance.garagePanels.panelMore.Show();
            instance.garagePanels.panelLottery.Hide();
        }
    }

	public static void ShowGarage(bool state)
    {
		if(instance == null)
			return;
		
        if ( instance.garagePanels == null )
			return;

        if ( instance.garageButtons == null )
			return;

        // Only the main and more panels are toggled here. Other panels keep their current state.
        xlNGUITools.SetActive ( instance.garageButtons.settingButton, state ? false : true );

        if ( state )
        {
            instance.garagePanels.panelMain.Hide();
            instance.garagePanels.panelMore.Hide();
        }
        else
        {
            instance.garagePanels.panelMain.Show();
            instance.garagePanels.panelMore.Show();
        }
    }

    public static void ShowSetting(bool state)
    {
		if(instance == null)
			return;
		
        if ( instance.garagePanels == null )
			return;

        if ( instance.garageButtons == null )
			return;

        if ( state )
        {
            instance.garagePanels.panelMain.Hide ();
            instance.garagePanels.panelMore.Hide ();
            GaragePanels.instance.ShowDark ();
        }
        else
        {
            // Closing settings hands restoring the panels to ShowPanels instead of reshowing main
            // and more one by one.
            GaragePanels.instance.ShowPanels ();
        }

        GarageButtons.instance.settingButton.gameObject.SetActive ( !state );
    }
}
