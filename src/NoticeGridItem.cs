/*
 * One row of the notice list. Start copies the assigned noticeItem's name, type and title into the
 * row and picks the sprites. SendExp shows the item's text in the open PanelNotice. noticeItem
 * must be set before Start; a missing reference is logged and leaves the row partly filled.
 */
using UnityEngine;



public class NoticeGridItem : MonoBehaviour
{
    public NoticeItem noticeItem;
    public UISprite typeIcon;
    public UISprite titleIcon;
    public UILabel noticeName;

    public NoticeType noticeTyp = NoticeType.active;
    public NoticeTitle noticeTit = NoticeTitle.hot;

    void Start()
    {
        try
        {
            noticeName.text = noticeItem.name;
            noticeTyp = noticeItem.type;
            noticeTit = noticeItem.title;

            // Any type other than active shows the notice icon.
            if (noticeTyp == NoticeType.active)
            {
                typeIcon.spriteName = "activite";
            }
            else
            {
                typeIcon.spriteName = "notice";
            }

            // A title other than hot or news hides the tag icon.
            if (noticeTit == NoticeTitle.hot)
            {
                titleIcon.spriteName = "hot";
            }
            else if (noticeTit == NoticeTitle.news)
            {
                titleIcon.spriteName = "noticeNew";
            }
            else
            {
                titleIcon.gameObject.SetActive(false);
            }
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("NoticeGridItem error:" + e.ToString());
        }
    }

    public void SendExp()
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // Relies on PanelNotice.instance, which is set only after a notice panel's Start and until
        // that panel is disabled.
        PanelNotice.instance.RefreNoticeLabel(noticeItem);
    }
}
