using System;
using UnityEngine;

/// <summary>
/// One daily task or achievement row. taskItem is set by the list owner before Start. A done task
/// offers its award; an unfinished one offers a way to the screen where it is worked on.
/// </summary>
public class TaskGridItem : MonoBehaviour
{
    public UILabel descLabel;
    public UILabel progressLabel;
    public UISprite awardIcon;
    public UILabel awardNum;
    public GameObject getButton;
    public GameObject goButton;

    [HideInInspector]
    public TaskItem taskItem;

    void Awake()
    {
        InitEventListener();
    }

    void Start()
    {
        try
        {
            // The text of a task comes from its kind, e.g. "Task_playGame" with the target count.
            descLabel.text = TextAssetRead.GetStringByKey("Task_" + taskItem.type, taskItem.baseNum);
            progressLabel.text = Math.Min(taskItem.alreadyNum, taskItem.baseNum) + "/" + taskItem.baseNum;
            awardIcon.spriteName = SpriteInfo.Garage.GetIconByType(taskItem.award.type);
            awardNum.text = "X" + taskItem.award.number;

            getButton.SetActive(taskItem.state == TaskItem.TaskState.CanGet);
            goButton.SetActive(taskItem.state == TaskItem.TaskState.UnGet && taskItem.panelTo != PanelTo.none);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("Task Grid Item Error: " + e.Message);
        }
    }

    void InitEventListener()
    {
        try
        {
            UIEventListener.Get(getButton).onClick = GetClick;
            UIEventListener.Get(goButton).onClick = GoClick;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("TaskGridItem listener error" + e.Message);
        }
    }

    /// <summary>
    /// A daily task is taken off today's list; an achievement stays in its list as received.
    /// </summary>
    void GetClick(GameObject go)
    {
        if (taskItem.state != TaskItem.TaskState.CanGet)
        {
            return;
        }
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // Hidden at once, so the award can be taken only once while the row slides away.
        getButton.SetActive(false);

        AwardItem award = DataManager.AddAward(taskItem.award);
        TweenPosition tp = GetComponent<TweenPosition>();
        if (AchDataManager.achList != null && AchDataManager.achList.Contains(taskItem))
        {
            taskItem.state = TaskItem.TaskState.Received;
            AchDataManager.Save();
            UserTaskData.AddAchNum();
            StartCoroutine(GaragePanels.ShowReciveAch(tp, transform, award));
        }
        else
        {
            TaskDataManager.RemoveTask(taskItem);
            TaskDataManager.SaveDayTask();
            StartCoroutine(GaragePanels.ShowGetMailGift(tp, transform, award, "Racer_BuySucess", 0.5f));
        }
    }

    void GoClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        GaragePanels.instance.PanelConnect(taskItem.panelTo, go, null);
        if (PanelTask.instance != null)
        {
            PanelTask.instance.Hide();
        }
    }
}
