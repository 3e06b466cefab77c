using System;
using UnityEngine;

/// <summary>
/// Daily tasks, with the achievements (PanelAch) as a second page. A new panel is made on each
/// open and destroyed on close.
/// </summary>
public class PanelTask : MonoBehaviour
{
    public static PanelTask instance;

    public GameObject taskListView;
    public GameObject taskGridItem;
    public GameObject closeButton;
    public GameObject taskTabButton;
    public GameObject achTabButton;
    public PanelAch panelAch;

    // The shop's return index that opens this panel again (GaragePanels.ShowPanelByShop).
    private const int SHOP_RETURN = 6;

    void Awake()
    {
        instance = this;
        InitEventListener();
    }

    void OnEnable()
    {
        UIStateManager.Pause();
        UIEffectManager.SetAllEffectState(false);
        // A task link may open the shop; closing the shop then opens the tasks again.
        GaragePanels.instance.panelShop.SetCloseNotify(SHOP_RETURN, Hide);
    }

    void Start()
    {
        TaskDataManager.CheckTask();
        SetTaskList();
    }

    void OnDisable()
    {
        UIEffectManager.SetAllEffectState(true);
        UIStateManager.Resume();
        if (instance == this)
        {
            instance = null;
        }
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
            UIEventListener.Get(taskTabButton).onClick = TaskTabClick;
            UIEventListener.Get(achTabButton).onClick = AchTabClick;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("PanelTask listener error!" + e.Message);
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

    void TaskTabClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        panelAch.Hide();
        taskListView.SetActive(true);
    }

    void AchTabClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        taskListView.SetActive(false);
        panelAch.Show();
    }

    /// <summary>
    /// One row per task of today, claimable ones first (TaskDataManager.CheckTask orders them).
    /// </summary>
    public void SetTaskList()
    {
        try
        {
            UIGrid grid = taskListView.GetComponentInChildren<UIGrid>();
            // Destroy takes effect at the frame's end, so childCount holds during the loop.
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                Destroy(grid.transform.GetChild(i).gameObject);
            }
            foreach (TaskItem item in TaskDataManager.taskList)
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, taskGridItem);
                go.GetComponent<TaskGridItem>().taskItem = item;
            }
            grid.repositionNow = true;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("PanelTask SetTaskList error!" + e.Message);
        }
    }
}
