/*
 * Runs a tabbed shop panel with gold, diamond, gas, VIP and gift-card content. Awake instantiates
 * one item prefab per entry from ShopDataManager into each grid and fills the gift-card slots, so
 * the lists are built once per panel instance. Another panel registers a close handler and a
 * return index through SetCloseNotify; Show calls that handler, hides the garage panels, pauses UI
 * state and selects a tab, while Hide returns to the registered panel and resumes. Every frame,
 * Update mirrors the selected toggle into the static currentTab.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class PanelShop : MonoBehaviour {

    public delegate void CloseHandler();

    public UIShopGiftCardItem[] giftCardItems;
    
    /// <summary>
    /// Kept out of Unity serialization; ShowTab takes its own parameter of the same name rather
    /// than reading this field.
    /// </summary>
    [System.NonSerialized]
    public AwardType showType;
    
    public UIToggle gasTab;
    public UIToggle vipTab;
    public UIToggle diamondTab;
    public UIToggle goldTab;
    
    public UIButton closeButton;
    
    public GameObject gridParentGold;
    public GameObject gridParentGas;
    public GameObject gridParent;

    public static int tipByGas = 0;
    public static int tipByGold;

    public UIButton goldLeftBtn;
    public UIButton goldRightBtn;
    public UIButton diamondLeftBtn;
    public UIButton diamondrightBtn;
    public UIButton gasLeftBtn;
    public UIButton gasRightBtn;
    public UIScrollView goldView;
    public UIScrollView diamondView;
    public UIScrollView gasView;

    
    /// <summary>
    /// Set by SetCloseNotify and never cleared here, so the same handler runs on every later Show
    /// until another caller replaces it.
    /// </summary>
    public CloseHandler CloseNotify;

    public TweenAlpha alphaAnim;

    /// <summary>
    /// Static, so it holds the index from the last SetCloseNotify call across all PanelShop
    /// instances; Hide hands it to ShowPanelByShop.
    /// </summary>
    public static int shopIndex;

    public ContentVip contentVip;

    /// <summary>
    /// Static copy of the selected tab, refreshed each frame by Update.
    /// </summary>
    public static AwardType currentTab;

	void Awake() {
        InitGoldList();
        InitDiamondList();
        InitGasList();
        InitEventListener();

        // Overwrites any inspector value with the TweenAlpha on this object; OnEnable tolerates
        // this being null.
        alphaAnim = this.gameObject.GetComponent<TweenAlpha>();
        InitGiftCardList();
	}

    void OnEnable() {
        if (alphaAnim != null)
        {
            alphaAnim.ResetToBeginning();
            alphaAnim.PlayForward();
        }
    }
	
	void Update () 
    {
        SetCurrentTab();
	}

    /// <summary>
    /// Checks run gas, VIP, diamond, gold, so the first toggle that is on wins; when none is on,
    /// currentTab keeps its previous value.
    /// </summary>
    void SetCurrentTab()
    {
        if (gasTab.value)
        {
            currentTab = AwardType.Gas;
        }
        else if (vipTab.value)
        {
            currentTab = AwardType.VIP;
        }
        else if (diamondTab.value)
        {
            currentTab = AwardType.Diamond;
        }
        else if (goldTab.value)
        {
            currentTab = AwardType.Gold;
        }
    }
    public void SetCloseNotify(int i, CloseHandler notify)
    {
        shopIndex = i;
        CloseNotify = notify;
    }

    public void Hide()
    {
        Debug.Log("shopIndex:"+shopIndex);
        GaragePanels.instance.ShowPanelByShop(shopIndex);
        this.gameObject.SetActive(false);
        UIStateManager.Resume();
    }

    public void Show(AwardType awardType)
    {
        // Already open: only switch tabs, without rerunning the close handler, pausing again or
        // repositioning the grids.
        if (this.gameObject.activeSelf)
        {
            ShowTab(awardType);
            return;
        }

        this.gameObject.SetActive(true);

        // Runs before Pause below; PanelSetting registers its Hide here, which calls
        // UIStateManager.Resume, so this order leaves the state paused.
        if (CloseNotify != null)
        {
            CloseNotify();
        }
        GaragePanels.instance.HidePanels();

        // While a gift card exists and is not over, every gift-card slot is hidden.
        if (ShopDataManager.giftCard != null && !ShopDataManager.giftCard.isOver)
        {
            foreach (UIShopGiftCardItem g in giftCardItems)
            {
                g.gameObject.SetActive(false);
            }
        }

        UIGrid diamondGrid = gridParent.GetComponent<UIGrid>();
        UIGrid goldGrid = gridParentGold.GetComponent<UIGrid>();
        UIGrid gasGrid = gridParentGas.GetComponent<UIGrid>();

        // Flags each grid to re-lay out its children; a parent without a UIGrid is skipped.
        if (diamondGrid != null)
        {
            diamondGrid.repositionNow = true;
        }

        if (goldGrid != null)
        {
            goldGrid.repositionNow = true;
        }

        if (gasGrid != null)
        {
            gasGrid.repositionNow = true;
        }

        UIStateManager.Pause();
        ShowTab(awardType);
    }

    public void InitGoldList()
    {
        // Each entry becomes one child of its grid holding that ShopItem, and an empty list leaves
        // the grid empty. The diamond and gas builders below work the same way.
        GameObject goldItem = Resources.Load<GameObject>("Prefab/UI/ShopGoldItem");
        List<ShopItem> goldList = ShopDataManager.GetGoldList();
        foreach(ShopItem item in goldList) {
            GameObject go = NGUITools.AddChild(gridParentGold, goldItem);
            UIShopGoldItem script = go.GetComponent<UIShopGoldItem>();
            script.shopItem = item;
        }
    }

    public void InitGasList()
    {
        GameObject gasItem = Resources.Load<GameObject>("Prefab/UI/ShopGasItem");
        List<ShopItem> list = ShopDataManager.GetGasList();
        foreach (ShopItem item in list)
        {
            GameObject go = NGUITools.AddChild(gridParentGas, gasItem);
            UIShopGasItem script = go.GetComponent<UIShopGasItem>();
            script.shopItem = item;
        }
    }

    public void InitDiamondList()
    {
        GameObject diamondItem = Resources.Load<GameObject>("Prefab/UI/ShopDiamondItem");
        List<ShopItem> diamondList = ShopDataManager.GetDiamondList();
        foreach(ShopItem item in diamondList) {
            GameObject go = NGUITools.AddChild(gridParent, diamondItem);
            UIShopDiamondItem script = go.GetComponent<UIShopDiamondItem>();
            script.shopItem = item;
        }
    }

    public void InitGiftCardList()
    {
        // Slots are filled only when there is no gift card or it is over. Slot i matches list
        // entry i, and i advances even for disabled entries, so a disabled entry leaves its slot
        // empty; for example, entries enabled, disabled, enabled fill slots 0 and 2. The list must
        // not be longer than giftCardItems.
        if (ShopDataManager.giftCard == null || ShopDataManager.giftCard.isOver)
        {
            int i = 0;
            foreach (GiftCardInfo item in ShopDataManager.GetGiftCardList())
            {
                UIShopGiftCardItem script = giftCardItems[i];
                if (item.enable)
                {
                    script.shopItem = item;
                }
                i++;
            }
        }



        // Any slot left without a shopItem is hidden, whichever branch ran above.
        foreach (UIShopGiftCardItem item in giftCardItems)
        {
            if (item.shopItem == null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

	void BackButtonClick (GameObject go)
	{
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        Hide();
	}

	public void ShowTab (AwardType showType)
	{
        try
        {
            // Clears all four toggles first so only the chosen one ends up on; an unlisted type
            // falls back to the diamond tab.
            gasTab.value = false;
            vipTab.value = false;
            goldTab.value = false;
            diamondTab.value = false;
            switch (showType)
            {
                case AwardType.Gas:
                    gasTab.value = true;
                    gasView.GetComponent<ResetScroll>().resetScrollState();
                    break;
                case AwardType.Diamond:
                    diamondTab.value = true;
                    diamondView.GetComponent<ResetScroll>().resetScrollState();
                    break;
                case AwardType.VIP:
                    vipTab.value = true;
                    if (ContentVip.instance != null)
                    {
                        ContentVip.instance.SeekVipLater();
                    }
                    break;
                case AwardType.Gold:
                    goldView.GetComponent<ResetScroll>().resetScrollState();
                    goldTab.value = true;
                    break;
                default:
                    diamondTab.value = true;
                    break;
            }

            // Reached for every tab, but an exception from a missing ResetScroll or toggle skips
            // it, and that exception is only logged as a warning.
            UIEffectManager.SetAllEffectState(false);

        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("ShopPanel Start Error!" + e.StackTrace);
        }
	}

	private void InitEventListener()
	{
        try
        {
            UIEventListener.Get(closeButton.gameObject).onClick = BackButtonClick;
            UIEventListener.Get(goldLeftBtn.gameObject).onClick = GoldLeftClick;
            UIEventListener.Get(goldRightBtn.gameObject).onClick = GoldRightClick;
            UIEventListener.Get(diamondLeftBtn.gameObject).onClick = DiamondLeftClick;
            UIEventListener.Get(diamondrightBtn.gameObject).onClick = DiamondRightClick;
            UIEventListener.Get(gasLeftBtn.gameObject).onClick = GasLeftClick;
            UIEventListener.Get(gasRightBtn.gameObject).onClick = GasRightClick;

            // The arrow buttons start hidden, though their handlers are still registered above.
            goldLeftBtn.gameObject.SetActive(false);
            goldRightBtn.gameObject.SetActive(false);
            diamondLeftBtn.gameObject.SetActive(false);
            diamondrightBtn.gameObject.SetActive(false);
            gasLeftBtn.gameObject.SetActive(false);
            gasRightBtn.gameObject.SetActive(false);
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("Init EventListener error" + e.StackTrace);
        }
	}

    void GoldRightClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // Right arrows scroll by -4 and left arrows by +4 through UIScrollView.Scroll, for all
        // three views.
        goldView.Scroll(-4.0f);
    }

    void GoldLeftClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        goldView.Scroll(4.0f);
    }
    void DiamondRightClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        diamondView.Scroll(-4.0f);
    }

    void DiamondLeftClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        diamondView.Scroll(4.0f);
    }
    void GasLeftClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        gasView.Scroll(4.0f);
    }
    void GasRightClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        gasView.Scroll(-4.0f);
    }

    void OpenChestClick(GameObject go) 
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
    }

}
