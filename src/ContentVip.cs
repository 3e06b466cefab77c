/*
 * Shows the VIP pages. Start wires the buttons and adds one VipGridItem per VipDataManager.vipList
 * entry under grid; 0.1 s later SeekVip springs the view to the player's current level. Each page
 * is 840 units wide, and the left and right buttons move the SpringPanel target one page at a time
 * within fixed bounds. The gift panel mails the current level's three awards once, then marks and
 * saves the claim.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentVip : MonoBehaviour {

    public GameObject panelGift;
    public GameObject vipGiftBtn;
    public GameObject vipGiftBtnDark;
    public GameObject closeGiftBtn;
    public GameObject grid;
    /// <summary>
    /// Assigned in Start rather than Awake, so other scripts see it only after this object's Start.
    /// </summary>
    public static ContentVip instance;
    /// <summary>
    /// Changing target alone does nothing; each move re-enables the spring so the view animates to
    /// the new target.
    /// </summary>
    public SpringPanel view;
    private VipItem vipItem;
    private int vipLev;
    private VipItem nextVipItem;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject panelExp;
    public UILabel expLabel;
    public UIButton expBtn;

	void Start () 
    {
        // A failure while wiring or building items is logged, and the Invoke below still runs.
        try
        {
            UIEventListener.Get(vipGiftBtn).onClick = GetVipGift;
            UIEventListener.Get(closeGiftBtn).onClick = CloseVipGift;
            UIEventListener.Get(rightBtn).onClick = RightClick;
            UIEventListener.Get(leftBtn).onClick = LeftClick;
            UIEventListener.Get(expBtn.gameObject).onClick = ExpClick;
            instance = this;

            GameObject vipGridPerfab = Resources.Load<GameObject>("Prefab/UI/VipGridItem");
            List<VipItem> vipList = VipDataManager.vipList;
            foreach (VipItem vipItem in vipList)
            {
                GameObject vipObj = NGUITools.AddChild(grid, vipGridPerfab);
                VipGridItem vipGridItem = vipObj.GetComponent<VipGridItem>();
                vipGridItem.vipItem = vipItem;
                
            }
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("ContentVip error:" + e.ToString());
        }
        // Invoke works by method name, so renaming SeekVip breaks this call and the one in
        // SeekVipLater.
        Invoke("SeekVip", 0.1f);
	}

    private void ExpClick(GameObject go)
    {
        ClosePanelExp();
    }

    public void SeekVipLater()
    {
        Invoke("SeekVip", 0.1f);
    }

    /// <summary>
    /// Level n maps to x = -(n-1)*840, so level 3 gives -1680, while levels 0 and 1 both give 0. It
    /// also stores vipItem, which GetVipGift uses later.
    /// </summary>
    private void SeekVip() 
    {
        vipItem = DataManager.GetCurrentVip();
        vipLev = DataManager.GetCurrentVip().level;
        int targetX;
        if (vipLev == 0)
        {
            targetX = 0;
        }
        else
        {
            targetX = -(vipLev - 1) * 840;
        }
        view.target = new Vector3(targetX,-100,0);
        view.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void RightClick(GameObject go)
    {
        // The check allows a step from -3360 to -4200; the next click, at -4200, is refused. -4200
        // is the furthest page.
        if (view.target.x < -4000f)
        {
            GaragePanels.instance.ToastKey("vipTipNone");
            return;
        }
        view.target -= new Vector3(840 , 0, 0);
        view.enabled = true;
        leftBtn.gameObject.SetActive(true);
    }

    public void LeftClick(GameObject go)
    {
        // -5 rather than 0 gives float tolerance: at the first page (x = 0) the click is refused.
        if (view.target.x > -5f)
        {
            GaragePanels.instance.ToastKey("vipTipNone");
            return;
        }
        view.target += new Vector3(840, 0, 0);
        view.enabled = true;
        rightBtn.gameObject.SetActive(true);
    }

    public void CloseVipGift(GameObject go)
    {
        panelGift.SetActive(false);
    }

    /// <summary>
    /// Acts on the level SeekVip found, not the page currently scrolled to. It mails awards[0] to
    /// awards[2], so each level needs at least three awards. The list entry is taken at index level
    /// - 1.
    /// </summary>
    public void GetVipGift(GameObject go)
    {
            // A level's awards are granted once, whether claimed here or on its card.
            if (vipItem.isGetAward) return;
            MailDataManager.AddMail(vipItem.awards[0],null);
            MailDataManager.AddMail(vipItem.awards[1],null);
            MailDataManager.AddMail(vipItem.awards[2],null);
            CloseVipGift(null);
            GaragePanels.instance.ToastKey("Task_Already"); //添加表里已有提示
            vipItem.isGetAward = true;
            VipDataManager.vipList[vipItem.level - 1].isGetAward = true;
            VipDataManager.save();
    }

    public void RechargeClick(GameObject go)
    {
        GarageButtons.instance.BuyDiamondClick(null);
    }

    public void ClosePanelExp()
    {
        UIEffectManager.SetAllEffectState(true);
        panelExp.SetActive(false);
    }

    public void ShowPanelExp(Vector3 pos,string str) 
    {
        
        // UI effects are switched off while the explanation panel is up; ClosePanelExp switches
        // them back on. The panel always sits at local origin.
        UIEffectManager.SetAllEffectState(false);
        panelExp.SetActive(true);
        panelExp.transform.localPosition = new Vector3(0, 0, 0);
        expLabel.text = str;
    }
}
