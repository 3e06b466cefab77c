/*
 * Builds the achievement task list: Start runs AchDataManager.CheckTask, then clears the list
 * view's children and adds one copy of the taskGridItem prefab under the UIGrid for each entry in
 * AchDataManager.achList, passing each copy its TaskItem. Awake stores this component in the
 * static instance that Start uses.
 */
using UnityEngine;
using System;

public class PanelAch : MonoBehaviour
{
	public UIButton backButton;
	public GameObject taskListView;
	public GameObject taskGridItem;
	public static PanelAch instance;
	public GameObject achView;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		AchDataManager.CheckTask ();
		instance.SetTaskList ();
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}

	public void Show()
	{
		gameObject.SetActive (true);
	}

	void InitEventListener()
	{
		try
		{
		}
		catch (Exception ex)
		{
			RaceDebug.LogWarning ("Init listener error!" + ex.Message);
		}
	}

	void BackClick(GameObject go)
	{
		Hide ();
	}

	public void SetTaskList()
	{
		if(taskListView == null)
		{
			RaceDebug.LogWarning("No TaskList instance error!");
			return;
		}

		try
		{
			//Destroy all children of taskListView
			for(int i=0;i<taskListView.transform.childCount;i++)
			{
				GameObject go = taskListView.transform.GetChild(i).gameObject;
				// Destroy is deferred to the end of the frame, so childCount stays the same during
				// the loop and index i keeps reaching each child.
				Destroy(go);
			}

			UIGrid taskGrid = taskListView.GetComponentInChildren<UIGrid>();
			TaskGridItem taskItemGrid = taskGrid.GetComponentInChildren<TaskGridItem>();
			taskGrid.enabled = true;
			
			//Destroy all children of taskListView
			for(int i=0;i<taskListView.transform.childCount;i++)
			{
				GameObject go = taskListView.transform.GetChild(i).gameObject;
				Destroy(go);
			}
			
			// A null or empty achList hides the view rather than showing an empty grid.
			if(AchDataManager.achList == null || AchDataManager.achList.Count <= 0)
			{
				taskListView.SetActive(false);
			}
			else
			{
				taskListView.SetActive(true);
			}
			
			foreach(TaskItem item in AchDataManager.achList)
			{
				// NGUITools.AddChild instantiates the prefab as a child of the grid.
				GameObject go = NGUITools.AddChild(taskGrid.gameObject, taskGridItem);
				TaskGridItem gridItem = go.GetComponent<TaskGridItem>();
				gridItem.taskItem = item;
			}
		}
		catch (Exception ex)
		{
			RaceDebug.LogWarning ("SetTaskList error!" + ex.Message);
		}
	}
}
