using UnityEngine;

public class PanelLevelUp : MonoBehaviour
{
    public GameObject awardPerfab;
    public GameObject awardGrid;
    public GameObject sureBtn;
    #region MonoBehaviour implementation
    /// <summary>
    /// Listener set once in Awake, so repeated Show calls do not add more.
    /// </summary>
    void Awake()
    {
        InitEventListener();
    }
    #endregion
    #region Hidden methods
    /// <summary>
    /// Shows the panel level up.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        // SetData replaces the cards of an earlier Show, so the awards are listed once.
        SetData();
    }

    /// <summary>
    /// Hides the panel level up.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sures the click.
    /// </summary>
    /// <param name="go">Go.</param>
    public void SureClick(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Adds the lottery card.
    /// 添加抽奖卡片
    /// </summary>
    /// <param name="ai">Ai.</param>
    /// <param name="index">Index.</param>
    private GameObject AddLotteryCard(AwardItem ai,int index)
    {
        // The prefab must carry a LotteryGridItem, or the next line throws.
        GameObject result = NGUITools.AddChild(awardGrid, awardPerfab);
        LotteryGridItem lgi = result.GetComponent<LotteryGridItem>();
        lgi.award = ai;
        lgi.index = index;
        return result;
    }

    /// <summary>
    /// Sets the data.
    /// 设置数据
    /// </summary>
    private void SetData()
    {
        // Shows the awards of the current level's ExpInfo, with indices starting at 0 in list
        // order.
        ExpInfo _info = ExpDataManager.GetCurrentExpInfo();
        for (int i = awardGrid.transform.childCount - 1; i >= 0; i--)
            NGUITools.Destroy(awardGrid.transform.GetChild(i).gameObject);
        int _index =0;
        foreach(AwardItem item in _info.awards)
        {
            AddLotteryCard(item,_index);
            RaceDebug.Log(string.Format("Level:{0},Award:{1},{2}", _info.level, item.type.ToString(), item.number));
            _index ++;
        }
    }

    /// <summary>
    /// Inits the event listener.
    /// </summary>
    private void InitEventListener()
    {
        // Errors such as a missing sureBtn are logged instead of stopping Awake.
        try
        {
            UIEventListener.Get(sureBtn).onClick = SureClick;
        }
        catch (System.Exception ex)
        {
            RaceDebug.LogWarning(ex.Message + "\n" + ex.StackTrace);
        }
    }
    #endregion
}
