/*
 * Holds the achievement list in memory and loads it lazily: first from the saved "ACHDATA" JSON,
 * then from the Ach text asset, and finally as an empty list. SetAchList replaces the list with a
 * server copy, carrying over any award already taken. CheckTask recomputes progress and state from
 * the UserTaskData counters and reorders the list, but it does not save. Save writes the list
 * back, so a caller that changes a state must call it.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Achievements: TaskItems checked against the lifetime counters of UserTaskData. The list is
/// saved as "ACHDATA" (TextAssets/Ach when nothing is saved); a taken award is kept as
/// TaskState.Received in the saved list, so it is not offered again.
/// </summary>
public class AchDataManager
{
    public static string ACHDATA = "ACHDATA";

    public static List<TaskItem> achList;

    public static void Init()
    {
        ReadAchList();
    }

    private static void ReadAchList()
    {
        // A non-empty list in memory is kept; an empty one is loaded again, so every caller can
        // safely call this first.
        if (achList != null && achList.Count > 0)
        {
            return;
        }
        if (DataStore.HasKey(ACHDATA))
        {
            achList = JsonMapper.ToObject<List<TaskItem>>(DataStore.GetString(ACHDATA));
        }
        // A saved list that is empty also falls through to the asset.
        if (achList == null || achList.Count <= 0)
        {
            achList = TextAssetRead.ReadJsonText<List<TaskItem>>("Ach");
        }
        // From here on achList is never null, so the loops below need no null check.
        if (achList == null)
        {
            achList = new List<TaskItem>();
        }
    }

    /// <summary>
    /// Takes the server's list; achievements already taken stay taken.
    /// </summary>
    public static void SetAchList(List<TaskItem> list)
    {
        if (list == null || list.Count <= 0)
        {
            return;
        }
        // Loading first gives the saved or asset list to compare against, even before anything has
        // been read.
        ReadAchList();
        foreach (TaskItem item in list)
        {
            // Only the Received state is copied, matched by id. If old id 3 is Received and the
            // new id 3 is CanGet, the new entry becomes Received. An id missing from the old list
            // keeps the server's state.
            foreach (TaskItem old in achList)
            {
                if (old.id == item.id && old.state == TaskItem.TaskState.Received)
                {
                    item.state = TaskItem.TaskState.Received;
                    break;
                }
            }
        }
        // Achievements found only in the old list are dropped.
        achList = list;
        Save();
    }

    /// <summary>
    /// Sets each achievement's progress and state; the list is ordered claimable, unfinished, taken.
    /// </summary>
    public static void CheckTask()
    {
        ReadAchList();
        List<TaskItem> canGetList = new List<TaskItem>();
        List<TaskItem> unGetList = new List<TaskItem>();
        List<TaskItem> receivedList = new List<TaskItem>();

        foreach (TaskItem item in achList)
        {
            // A type not handled below gets count 0 and keeps its earlier panelTo.
            int count = 0;
            switch (item.type)
            {
                case TaskItem.TaskType.landGame:
                    count = UserTaskData.GetLand();
                    item.panelTo = PanelTo.toLand;
                    break;
                case TaskItem.TaskType.landContinue:
                    count = UserTaskData.GetLandContinue();
                    item.panelTo = PanelTo.toLand;
                    break;
                case TaskItem.TaskType.playGame:
                    count = UserTaskData.GetGameTimes();
                    item.panelTo = PanelTo.toGame;
                    break;
                case TaskItem.TaskType.destroy:
                    count = UserTaskData.GetDesCarNum();
                    item.panelTo = PanelTo.toGame;
                    break;
                case TaskItem.TaskType.overTake:
                    count = UserTaskData.GetOverTaskNum();
                    item.panelTo = PanelTo.toGame;
                    break;
                case TaskItem.TaskType.useProp:
                    count = UserTaskData.GetUsePropNum();
                    item.panelTo = PanelTo.toGame;
                    break;
                case TaskItem.TaskType.wish:
                    count = UserTaskData.GetLotDiamNum();
                    item.panelTo = PanelTo.toDiamWish;
                    break;
                case TaskItem.TaskType.goldWish:
                    count = UserTaskData.GetLotGoldNum();
                    item.panelTo = PanelTo.toGoldWish;
                    break;
                case TaskItem.TaskType.updateNum:
                    count = UserTaskData.GetUpdateNum();
                    item.panelTo = PanelTo.toUpdateCar;
                    break;
                case TaskItem.TaskType.carNum:
                    count = UserTaskData.GetCarNum();
                    item.panelTo = PanelTo.toBuyCar;
                    break;
                case TaskItem.TaskType.racerNum:
                    count = UserTaskData.GetRacerNum();
                    item.panelTo = PanelTo.toBuyRacer;
                    break;
                case TaskItem.TaskType.payTimes:
                    count = UserTaskData.GetPayTimes();
                    item.panelTo = PanelTo.toPayRmb;
                    break;
                case TaskItem.TaskType.achNum:
                    count = UserTaskData.GetAchNum();
                    item.panelTo = PanelTo.none;
                    break;
            }
            item.alreadyNum = count;
            // Received is checked first, so a taken award stays taken even when its counter passes
            // baseNum.
            if (item.state == TaskItem.TaskState.Received)
            {
                receivedList.Add(item);
            }
            else if (count >= item.baseNum)
            {
                // With baseNum 10, a count of 10 gives CanGet and 9 gives UnGet. States are
                // recomputed on each call, so CanGet turns back to UnGet if the counter drops.
                item.state = TaskItem.TaskState.CanGet;
                canGetList.Add(item);
            }
            else
            {
                item.state = TaskItem.TaskState.UnGet;
                unGetList.Add(item);
            }
        }
        // Refilling the same list keeps its object, and each group keeps its earlier order.
        achList.Clear();
        achList.AddRange(canGetList);
        achList.AddRange(unGetList);
        achList.AddRange(receivedList);
    }

    /// <summary>
    /// Saves the list with its states, e.g. after an award is taken.
    /// </summary>
    public static void Save()
    {
        // The saved JSON also holds alreadyNum and panelTo as last set by CheckTask.
        DataStore.SetString(ACHDATA, JsonMapper.ToJson(achList));
    }
}
