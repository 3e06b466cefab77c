/*
 * Builds the player's ten daily tasks. On a new day, ten tasks are drawn from the master table,
 * and each goal and reward is scaled by a random factor. On other days the saved list is reloaded.
 * CheckTask then fills progress from UserTaskData and marks each task claimable or not, with
 * claimable tasks moved to the front. SetTaskList merges incoming tasks into the stored master
 * table by id, with the id list kept under TASK_ID.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class TaskDataManager
{
    // 本地读取的任务数据
    public static List<TaskItem> taskListLocal = new List<TaskItem>();
    // 已领取任务列表
    public static List<TaskItem> taskListFinished = new List<TaskItem>();
    // 未领取任务列表
    public static List<TaskItem> taskListUnFinished = new List<TaskItem>();

    public static string TASKDATABASE = "TASKDATABASE";
    public static string TASKDATE = "TASKDATE";
    public static string TASK_ID = "TASK_ID";

    public static List<int> taskIdList = new List<int>();

    // 当天10个任务数据
    public static List<TaskItem> taskList = new List<TaskItem>();

    /// <summary>
    /// 每天进入的初始化方法
    /// </summary>
    /// <returns><c>true</c>, if day init was newed, <c>false</c> otherwise.</returns>
    public static bool isNewDayInit()
    {
        //是否隔了一天以上
        return isRandomReadTaskText();
    }

    /// <summary>
    ///不是新一天时，拿面前存储的任务
    /// </summary>
    private static bool isRandomReadTaskText()
    {
        // The unbraced else covers only GetOlderTask; the new-day branch returns first, so the
        // CheckTask after it runs only on the same-day path.
        if (UserTaskData.isNewday())
        {
            RandomTask();
            CheckTask();
            return true;
        }
        else

            GetOlderTask();
        CheckTask();
        return false;
    }
    private static void GetOlderTask()
    {
        GetDayTask();
        CheckTask();
    }

    /// <summary>
    /// 检测任务完成
    /// </summary>
    public static void CheckTask()
    {
        taskListFinished.Clear();
        taskListUnFinished.Clear();
        // Declared outside the loop, so a task type missing from the switch keeps the previous
        // task's count (zero for the first task).
        int count = 0;

        foreach (var item in taskList)
        {
            switch (item.type)
            {
                case TaskItem.TaskType.landGame:
                    count = UserTaskData.GetLandDay();
                    // 飙车
                    item.panelTo = PanelTo.toLand;
                    break;
                case TaskItem.TaskType.playGame:
                    count = UserTaskData.GetPlayGameDay();
                    item.panelTo = PanelTo.toGame;
                    break;
                case TaskItem.TaskType.wish:
                    count = UserTaskData.GetWishDay();
                    item.panelTo = PanelTo.toDiamWish;
                    break;
                case TaskItem.TaskType.jet:
                    count = UserTaskData.GetJetDay();
                    item.panelTo = PanelTo.toGame;
                    break;
                case TaskItem.TaskType.destroy:
                    count = UserTaskData.GetDesCarDay();
                    item.panelTo = PanelTo.toGame;
                    break;
                case TaskItem.TaskType.constMaster:
                    // 消耗x金币
                    count = UserTaskData.GetConstGoldDay();
                    item.panelTo = PanelTo.toGoldShop;
                    // 去购买金币
                    break;
                case TaskItem.TaskType.GetGentry:
                    // 获得金币xx
                    count = UserTaskData.GetGetGoldDay();
                    item.panelTo = PanelTo.toGame;
                    break;
                case TaskItem.TaskType.jumpCar:
                    // 跳跃x辆车
                    count = UserTaskData.GetJumpCarDay();
                    item.panelTo = PanelTo.toGame;
                    break;
                case TaskItem.TaskType.score:
                    count = UserTaskData.GetScoreMasterDay();
                    item.panelTo = PanelTo.toGame;
                    // 飙车
                    break;
                case TaskItem.TaskType.gameMaster:
                    // 去参加一次关卡
                    count = UserTaskData.GetPlayGameDay();
                    item.panelTo = PanelTo.toGame;
                    break;
            }
            item.alreadyNum = count;
            // Reaching baseNum makes a task claimable; for example, 7 against a goal of 5 gives
            // CanGet.
            if (count >= item.baseNum)
            {
                item.state = TaskItem.TaskState.CanGet;
                taskListFinished.Add(item);
            }
            else
            {
                taskListUnFinished.Add(item);
                item.state = TaskItem.TaskState.UnGet;
            }
        }
        // The list is rebuilt with claimable tasks first, and each group keeps its original
        // relative order.
        taskList.Clear();
        taskList.AddRange(taskListFinished);
        taskList.AddRange(taskListUnFinished);
    }

    /// <summary>
    /// 每天第一次进入进行任务内容随机
    /// </summary>
    private static void RandomTask()
    {
        // The master table comes from TASKDATE when stored, otherwise from the Task asset, which
        // is then saved whole before any entries are drawn.
        if (DataStore.HasKey(TASKDATE))
        {
            string json = DataStore.GetString(TASKDATE);
            taskListLocal = JsonMapper.ToObject<List<TaskItem>>(json);
        }
        else
        {
            taskListLocal = TextAssetRead.ReadJsonText<List<TaskItem>>("Task");

            string json = JsonMapper.ToJson(taskListLocal);

            SaveTaskData();

            // 把本地任务表ID都存起来
            foreach (var item in taskListLocal)
            {
                // Appends to the in-memory id list, so it should be empty before the first
                // seeding.
                taskIdList.Add(item.id);
            }

            SetTaskId();
        }

        // 随机出十个任务
        taskList.Clear();
        // Drawing removes each pick from the in-memory copy, so the ten tasks are distinct. A
        // table with fewer than ten entries runs out and throws ArgumentOutOfRangeException.
        while (taskList.Count < 10)
        {
            int rangNum = taskListLocal.Count;
            int index = Random.Range(0, rangNum);
            taskList.Add(taskListLocal[index]);
            taskListLocal.Remove(taskListLocal[index]);
        }

        // 随机每个任务内容
        for (int i = 0; i < 10; i++)
        {
            // Unity's integer Random.Range excludes the maximum; randMin 1 and randMax 4 give a
            // factor of 1 to 3, so a goal of 5 and an award of 10 become 15 and 30 with factor 3.
            int randomNum = Random.Range(taskList[i].randMin, taskList[i].randMax);
            taskList[i].baseNum *= randomNum;
            taskList[i].award.number *= randomNum;
        }

        // 保存任务时间记录
        UserTaskData.SetDay();

        // 保存今日任务
        SaveDayTask();
    }

    // 保存当日任务列表
    public static void SaveDayTask()
    {
        JsonData currentTaskData = new JsonData();
        // Round-trips through JsonData, and the resulting string is what GetDayTask later parses.
        currentTaskData = JsonMapper.ToObject(JsonMapper.ToJson(taskList));
        DataStore.SetString(TASKDATABASE, JsonMapper.ToJson(currentTaskData));
    }

    // 读取当日任务列表
    public static void GetDayTask()
    {
        string taskListString = DataStore.GetString(TASKDATABASE);
        // Replaces taskList with freshly parsed objects, so references held from the previous list
        // no longer belong to it.
        taskList = JsonMapper.ToObject<List<TaskItem>>(taskListString);
    }

    // 关闭任务，移除任务
    public static void RemoveTask(TaskItem taskItem)
    {
        // Changes only memory; the removal is kept only if SaveDayTask runs afterwards.
        taskList.Remove(taskItem);
    }

    // 保存完成度
    public static void SetTaskList(List<TaskItem> taskItemList)
    {
        if (taskItemList == null || taskItemList.Count <= 0)
        {
            // 使用本地缓存列表
            return;
        }

        // Both the id list and the master table are reloaded from DataStore, discarding the
        // in-memory copies that RandomTask shrank.
        GetTaskId();
        string json = DataStore.GetString(TASKDATE);
        taskListLocal = JsonMapper.ToObject<List<TaskItem>>(json);

        for (int i = 0, icount = taskItemList.Count; i < icount; i++)
        {
            TaskItem taskItem = taskItemList[i];

            if (taskIdList.Contains(taskItem.id))
            {
                // Relies on ids running 1..n in table order; id 3 replaces index 2, so a gap or
                // reordering would overwrite the wrong task.
                taskListLocal[taskItem.id - 1] = taskItem;
            }
            else
            {
                taskListLocal.Add(taskItem);
                taskIdList.Add(taskItem.id);
            }
        }

        SetTaskId();
        SaveTaskData();
    }

    public static void SetTaskId()
    {
        string json = JsonMapper.ToJson(taskIdList);
        DataStore.SetString(TASK_ID, json);
    }

    public static void GetTaskId()
    {
        string json = DataStore.GetString(TASK_ID);
        taskIdList = JsonMapper.ToObject<List<int>>(json);
    }

    public static void SaveTaskData()
    {
        string data = JsonMapper.ToJson(taskListLocal);
        DataStore.SetString(TASKDATE, data);
    }

}
