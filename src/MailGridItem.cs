/*
 * Shows one mail in the mail panel and handles claiming it. Start fills the labels from mailItem,
 * which must be assigned before Start runs. It hides the gift and attachment objects when the mail
 * has no award or the award type has no icon. A click on the gift button is ignored while
 * PanelMail.instance.isCharge is set; otherwise it sets the flag and calls GetMailAward. That
 * method claims the award, opens the linked panel, or just deletes the mail. Claiming and deleting
 * remove the mail from the panel's list and from MailDataManager, save the local copy, and pass a
 * non-zero id to SaveServeMail.
 */
using UnityEngine;

public class MailGridItem : MonoBehaviour
{
    public UILabel SenderNmae;
    public UILabel MailDesc;
    public GameObject annexObj;
    public UILabel MailTime;
    public UILabel AwardNum;
    public UISprite AwardIcon;

    [HideInInspector]
    public MailItem mailItem;

    public UIButton giftBtn;
    public GameObject giftObj;

    /// <summary>
    /// The tween on this object, handed to the removal animation in GaragePanels.ShowGetMailGift.
    /// </summary>
    TweenPosition tp;

    void Awake()
    {
        InitEventListener();

    }

    void Start()
    {
        try
        {
            tp = GetComponent<TweenPosition>();

            // An empty sender name shows the localized system-sender text. A missing reference
            // throws and is logged, which leaves the later labels unset.
            SenderNmae.text = mailItem.name == string.Empty ? TextAssetRead.GetStringByKey("Mail_System") : mailItem.name;
            MailDesc.text = mailItem.desc;
            // Only the date part is shown, as month and day in the fixed format "M月 d日", for
            // example "3月 7日".
            MailTime.text = mailItem.time111.Date.ToString("M月 d日");

            if (mailItem.award != null)
            {
                // An award type with no icon hides the gift and attachment objects, but the count
                // label is still set below.
                if (SpriteInfo.Garage.GetIconByType(mailItem.award.type) != null)
                {
                    AwardIcon.spriteName = SpriteInfo.Garage.GetIconByType(mailItem.award.type);
                }
                else
                {
                    giftObj.SetActive(false);
                    annexObj.SetActive(false);
                }

                AwardNum.text = "X" + mailItem.award.number;
            }
            else
            {
                giftObj.SetActive(false);
                annexObj.SetActive(false);
            }

        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("Mail Grid Item Error: " + e.Message);
        }
    }

    void InitEventListener()
    {
        try
        {
            UIEventListener.Get(giftBtn.gameObject).onClick = GiftClick;
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("No giftBtn error" + e.Message);
        }
    }

    public void GiftClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // While a claim is in progress the click is ignored, though the sound still plays.
        if (PanelMail.instance.isCharge)
        {
            return;
        }
        PanelMail.instance.isCharge = true;
        // 0.5 is the times value passed on to the removal animation.
        GetMailAward(go, .5f);

    }

    //把附件列表和邮件添加到对应的地方，播放删除邮件动画
    public void GetMailAward(GameObject go, float times)
    {
        try
        {
            //判断有没有领奖品
            if (mailItem.award != null)
            {
                PanelMail.instance.mailItemList.Remove(this);
                MailDataManager.mailList.Remove(mailItem);
                string warm;
                // Chest awards get the gift tip key; every other award type gets the
                // purchase-success key.
                if (mailItem.award.type == AwardType.Chest)
                {
                    // 获取礼物后提示
                    warm = "Mail_GiftTips";
                }
                else
                {
                    // 获取邮件道具等后的提示
                    warm = "Racer_BuySucess";
                }

                // The result of DataManager.AddAward goes to the animation along with the tip key.
                StartCoroutine(GaragePanels.ShowGetMailGift(tp, transform, DataManager.AddAward(mailItem.award), warm, times));
                MailDataManager.SaveLocalMail();

                // With an id of 0 only the local list is saved; a non-zero id is also passed to
                // SaveServeMail.
                if (mailItem.id != 0)
                {
                    MailDataManager.SaveServeMail(mailItem.id);
                }
            }
            else if (mailItem.panelTo != PanelTo.none)
            {

                // A mail that links elsewhere is kept: the linked panel opens and isCharge is
                // cleared so the button works again.
                GaragePanels.instance.PanelConnect(mailItem.panelTo, go, mailItem.url);
                PanelMail.instance.isCharge = false;
            }
            else 
            {
                // A mail with neither award nor link is still deleted with the animation, which
                // gets no award and an empty tip key.
                PanelMail.instance.mailItemList.Remove(this);
                MailDataManager.mailList.Remove(mailItem);
                StartCoroutine(GaragePanels.ShowGetMailGift(tp, transform, null, string.Empty, times));
                MailDataManager.SaveLocalMail();

                if (mailItem.id != 0)
                {
                    MailDataManager.SaveServeMail(mailItem.id);
                }
            }
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("GiftClick error" + e.Message);
        }
    }


}
