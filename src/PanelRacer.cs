using System;
using UnityEngine;

/// <summary>
/// Racers: one tile per racer of the catalogue plus a "more racers" tile, and the upgrade pop-up
/// for an owned racer. A new panel is made on each open and destroyed on close.
/// </summary>
public class PanelRacer : MonoBehaviour
{
    public GameObject racerGrid;
    public GameObject racerGridItem;
    public GameObject closeButton;

    public GameObject updatePanel;
    public UILabel updateLabel;
    public GameObject updateSureButton;
    public GameObject updateCloseButton;

    // The shop's return index that opens this panel again (GaragePanels.ShowPanelByShop).
    private const int SHOP_RETURN = 5;

    private RacerItem updateRacer;

    void Awake()
    {
        InitEventListener();
    }

    void OnEnable()
    {
        UIStateManager.Pause();
        UIEffectManager.SetAllEffectState(false);
        // Buying or upgrading may open the shop; closing the shop then opens the racers again.
        GaragePanels.instance.panelShop.SetCloseNotify(SHOP_RETURN, Hide);
    }

    void Start()
    {
        SetRacerList();
    }

    void OnDisable()
    {
        UIEffectManager.SetAllEffectState(true);
        UIStateManager.Resume();
        // Closed while the shop is shut: the shop's return goes back to the main screen, as it
        // was before this panel opened.
        if (GaragePanels.instance != null && PanelShop.shopIndex == SHOP_RETURN
            && !GaragePanels.instance.panelShop.gameObject.activeSelf)
        {
            GaragePanels.instance.panelShop.SetCloseNotify(1, GaragePanels.instance.HidePanels);
        }
    }

    void InitEventListener()
    {
        try
        {
            UIEventListener.Get(closeButton).onClick = CloseClick;
            UIEventListener.Get(updateSureButton).onClick = UpdateSureClick;
            UIEventListener.Get(updateCloseButton).onClick = UpdateCloseClick;
            updatePanel.SetActive(false);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("PanelRacer listener error!" + e.Message);
        }
    }

    public void Hide()
    {
        Destroy(gameObject);
    }

    void CloseClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);
        Hide();
    }

    /// <summary>
    /// Tiles are rebuilt from the catalogue; the last one (id -1) is the "more racers" tile.
    /// </summary>
    void SetRacerList()
    {
        try
        {
            UIGrid grid = racerGrid.GetComponentInChildren<UIGrid>();
            // Destroy takes effect at the frame's end, so childCount holds during the loop.
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                Destroy(grid.transform.GetChild(i).gameObject);
            }
            foreach (RacerItem item in RacerDataManager.racerList)
            {
                AddRacerItem(grid, item);
            }
            RacerItem more = new RacerItem();
            more.id = -1;
            AddRacerItem(grid, more);
            grid.repositionNow = true;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("PanelRacer SetRacerList error!" + e.Message);
        }
    }

    void AddRacerItem(UIGrid grid, RacerItem item)
    {
        GameObject go = NGUITools.AddChild(grid.gameObject, racerGridItem);
        RacerGridItem racerGridItem2 = go.GetComponent<RacerGridItem>();
        racerGridItem2.racerItem = item;
        racerGridItem2.panelRacer = this;
    }

    /// <summary>
    /// Each level up costs the racer's price again, up to maxLevel.
    /// </summary>
    public void ShowUpdatePanel(RacerItem racerItem)
    {
        if (racerItem.level >= racerItem.maxLevel)
        {
            GaragePanels.instance.ToastKey("Max");
            return;
        }
        updateRacer = racerItem;
        string cost = racerItem.price.number + " " + SpriteInfo.GetAwardName(racerItem.price.type);
        updateLabel.text = TextAssetRead.GetStringByKey("Racer_Update_Tips", cost, racerItem.name, racerItem.level + 1);
        updatePanel.SetActive(true);
    }

    void UpdateSureClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        updatePanel.SetActive(false);
        PayConstants.CurrentPoint = PayConstants.Point.Racer_Upgrade;
        if (GarageButtons.instance.IsEnoughAndSubAndShow(updateRacer.price.number, updateRacer.price.type))
        {
            // The owned list holds the level; the catalogue racer takes it from there.
            RacerDataManager.AddAndUpdateOwnRacerList(updateRacer.id, updateRacer.level + 1);
            GaragePanels.instance.ToastKey("Racer_Update_Sucess", updateRacer.name, updateRacer.level);
            SetRacerList();
        }
    }

    void UpdateCloseClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);
        updatePanel.SetActive(false);
    }
}
