/*
 * A notice board panel. Start registers the panel as instance, wires its buttons, builds one grid
 * row per entry in NoticeDataManager.noticeList and shows the first entry's text; each row calls
 * RefreNoticeLabel to switch the text. While enabled it keeps the UI state paused and effects off.
 * Closing or following a link turns effects back on and destroys the panel, and OnDisable then
 * clears instance and resumes.
 */
using UnityEngine;

public class PanelNotice : MonoBehaviour
{
    public GameObject FwardButton;

    public GameObject viewNotice;
    public GameObject noticeGridItem;
    public UILabel noticeLabel;

    public GameObject closeBtn;

    public NoticeItem noticeItem;

    public static PanelNotice instance;

    void OnEnable()
    {
        UIStateManager.Pause(); 
        
    }
    void OnDisable()
    {
        instance = null;

        // Pairs with the Pause in OnEnable, so each enable and disable of the panel keeps pause
        // and resume balanced.
        UIStateManager.Resume();
        
    }

    void Start()
    {
        // instance is set here rather than in Awake, so it stays null until this panel's Start has
        // run.
        instance = this;
        InitButtonOnClick();
        SetNoticeList();


        UIEffectManager.SetAllEffectState(false);
    }

    public void RefreNoticeLabel(NoticeItem item)
    {
        noticeItem = item;
        // A null item clears the text to a single space and hides the forward button.
        if (noticeItem == null)
        {
            noticeLabel.text = " ";
            FwardButton.gameObject.SetActive(false);
        }
        else
        {
            noticeLabel.text = noticeItem.exp;
            // The forward button appears only for items that link to another panel.
            if (item.panelTo != PanelTo.none)
            {
                FwardButton.gameObject.SetActive(true);
            }
            else
            {
                FwardButton.gameObject.SetActive(false);
            }
        }
    }

    void InitButtonOnClick()
    {
        try
        {
            UIEventListener.Get(FwardButton.gameObject).onClick = FwardClick;
            // Hidden until an item with a link is shown.
            FwardButton.gameObject.SetActive(false);
            UIEventListener.Get(closeBtn.gameObject).onClick = CloseClick;
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("PanelNotice Button error:" + e.ToString());
        }
    }

    void FwardClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        // The button is visible only when noticeItem is non-null and links somewhere. Effects that
        // Start turned off come back before the linked screen opens (it may turn them off again);
        // destroying the panel then resumes the UI state through OnDisable.
        UIEffectManager.SetAllEffectState(true);
        GaragePanels.instance.PanelConnect(noticeItem.panelTo, go, noticeItem.url);
        Destroy(gameObject);
    }

    void CloseClick(GameObject go)
    {

        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);

        UIEffectManager.SetAllEffectState(true);
        Destroy(gameObject);
    }

    void SetNoticeList()
    {
        noticeLabel.text = " ";

        // Rows are added to the grid found under viewNotice, each one a copy of the noticeGridItem
        // prefab.
        UIGrid grid = viewNotice.GetComponentInChildren<UIGrid>();

        // With no notices the grid stays empty and the text blank; RefreNoticeLabel is not called,
        // so the forward button stays hidden.
        if (NoticeDataManager.noticeList == null || NoticeDataManager.noticeList.Count <= 0)
        {
            return;
        }
        int itemlen = NoticeDataManager.noticeList.Count;

        for (int i = 0; i < itemlen; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, noticeGridItem);

            if (i == 0)
            {
                // Only the first row starts selected, matching the text that the RefreNoticeLabel
                // call below shows.
                go.GetComponent<UIToggle>().startsActive = true ;
            }

            NoticeGridItem item = go.GetComponent<NoticeGridItem>();
            item.noticeItem = NoticeDataManager.noticeList[i];
        }
        grid.enabled = true;

        RefreNoticeLabel(NoticeDataManager.noticeList[0]);
    }

}
