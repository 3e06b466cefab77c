/*
 * A game-mode selection panel. Awake binds the level, endless and back buttons; the first two only
 * log the clicked object's name, and back calls Hide. Show and Hide only switch the panel's active
 * state.
 */
using UnityEngine;

//游戏模式选择界面
public class PanelLevel : MonoBehaviour 
{
	public GameObject levelButton;
	public GameObject endLessButton;
	public GameObject backButton;
	
	void Awake()
	{
		// A missing reference is logged, and the buttons after it in this order stay unbound.
		try
		{
			UIEventListener.Get(levelButton).onClick = LevelButtonClick;
			UIEventListener.Get(endLessButton).onClick = EndLessButtonClick;
			UIEventListener.Get(backButton).onClick = BackButtonClick;
		}
		catch (System.Exception e) 
		{
			RaceDebug.LogWarning("PanelLevelMode Button error!"+e.Message);
		}
	}
	
	
	void Start()
	{
	    
	}
	
	void Update()
	{
		
	}
	
	void LevelButtonClick(GameObject go)
	{
		RaceDebug.Log(go.name);
		
	}

	void EndLessButtonClick(GameObject go)
	{
		RaceDebug.Log(go.name);
	}
	
	void BackButtonClick(GameObject go)
	{
		Hide();

		RaceDebug.Log(go.name);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
