using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily sign-in: the month's awards in a grid, one claim a day, and make-up sign-ins for missed
/// days at the price SignInDataManager holds. instance is set in Awake, because the opener reads
/// it right after Instantiate.
/// </summary>
public class PanelSignIn : MonoBehaviour
{
    public static PanelSignIn instance;

    public delegate void Notify();
    public Notify CloseNotify;

    public SignInGrid signInGrid;
    public GameObject signButton;
    public GameObject closeButton;

    // Tip for a gift day, and the explanation of a plain award.
    public GameObject remindPanel;
    public UILabel remindLabel;
    public GameObject expPanel;
    public UILabel expName;
    public UILabel expLabel;

    [HideInInspector]
    public List<SignInGridItem> signGridItemList = new List<SignInGridItem>();

    void Awake()
    {
        instance = this;
        InitEventListener();
    }

    void OnEnable()
    {
        UIStateManager.Pause();
        UIEffectManager.SetAllEffectState(false);
    }

    void Start()
    {
        // A claim keeps its date (yyyyMMdd): on another day today is open again, and a new month counts
        // its days afresh.
        int today = int.Parse(DateHelper.getCurrentDateStr());
        if (SignInDataManager.signInLastDays / 100 != today / 100)
        {
            SignInDataManager.signInDays = 0;
        }
        if (SignInDataManager.signInIState != 0 && SignInDataManager.signInLastDays != today)
        {
            SignInDataManager.signInIState = 0;
        }
        signInGrid.InitSignIn();
    }

    void OnDisable()
    {
        UIEffectManager.SetAllEffectState(true);
        UIStateManager.Resume();
        instance = null;
    }

    void InitEventListener()
    {
        try
        {
            UIEventListener.Get(signButton).onClick = SignClick;
            UIEventListener.Get(closeButton).onClick = CloseClick;
            UIEventListener.Get(remindPanel).onClick = HideTips;
            UIEventListener.Get(expPanel).onClick = HideTips;
            remindPanel.SetActive(false);
            expPanel.SetActive(false);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("PanelSignIn listener error!" + e.Message);
        }
    }

    /// <summary>
    /// The first claim of the day is free. Once today is signed, each day of this month that was
    /// missed can still be signed, one at a time, for constNum of constTyp.
    /// </summary>
    void SignClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        if (SignInDataManager.signInDays >= SignInDataManager.signAwardList.Count)
        {
            return;
        }
        if (SignInDataManager.signInIState == 0)
        {
            GetSignAward();
            return;
        }
        if (SignInDataManager.signInDays >= DateTime.Now.Day)
        {
            GaragePanels.instance.ToastKey("SignIn_Already");
            return;
        }
        PayConstants.CurrentPoint = PayConstants.Point.SignIn_Buy;
        if (GarageButtons.instance.IsEnoughAndSubAndShow(SignInDataManager.constNum, SignInDataManager.constTyp))
        {
            GetSignAward();
        }
    }

    /// <summary>
    /// Claims the next day not yet signed. A gift day gives the awards of its gift instead of the
    /// day's award.
    /// </summary>
    void GetSignAward()
    {
        int day = SignInDataManager.signInDays;
        string tip = string.Empty;
        SignInOtherItem gift = GetGift(day + 1);
        if (gift != null)
        {
            foreach (AwardItem award in DataManager.AddAwards(gift.awards))
            {
                tip += award.number + award.getTypeName + " ";
            }
        }
        else
        {
            AwardItem award = DataManager.AddAward(SignInDataManager.GetSignAward());
            tip = award.number + award.getTypeName;
        }
        SignInDataManager.signInDays++;
        SignInDataManager.signInIState = 1;
        SignInDataManager.signInLastDays = int.Parse(DateHelper.getCurrentDateStr());
        SignInDataManager.SaveSignInData();
        // The server keeps the claim for the next login's month; its reply is not needed.
        HttpHelper.WWWPost(URLs.GetSignInURL(), ProtocolParameter.GetSignIn("1", SignInDataManager.signInDays.ToString()));

        // The day just signed gets its check mark.
        if (day < signGridItemList.Count)
        {
            signGridItemList[day].check.SetActive(true);
        }
        GaragePanels.instance.ToastKey("Lottery_Tip", tip);
    }

    /// <summary>
    /// The gift of a sign-in day (counted from 1), or null when that day has none.
    /// </summary>
    SignInOtherItem GetGift(int day)
    {
        if (SignInDataManager.signOtheItem == null)
        {
            return null;
        }
        foreach (SignInOtherItem item in SignInDataManager.signOtheItem)
        {
            if (item.days == day && item.awards != null)
            {
                return item;
            }
        }
        return null;
    }

    void CloseClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);
        // Destroy is deferred to the frame's end, so CloseNotify runs while the panel is still up.
        Destroy(gameObject);
        if (CloseNotify != null)
        {
            CloseNotify();
        }
    }

    /// <summary>
    /// A gift day tells on which day of signing its gift comes.
    /// </summary>
    public void ShowRemindPanel(int day)
    {
        expPanel.SetActive(false);
        remindLabel.text = TextAssetRead.GetStringByKey("SignIn_Remind", day);
        remindPanel.SetActive(true);
    }

    /// <summary>
    /// Explains a day's award beside the day that was touched.
    /// </summary>
    public void ShowPanelExp(AwardType type, Vector3 pos, string name, string explain)
    {
        remindPanel.SetActive(false);
        expPanel.transform.position = pos;
        expName.text = name;
        expLabel.text = explain;
        expPanel.SetActive(true);
    }

    void HideTips(GameObject go)
    {
        remindPanel.SetActive(false);
        expPanel.SetActive(false);
    }
}
