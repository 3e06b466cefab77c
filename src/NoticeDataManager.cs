/*
 * A static store for notices. noticeList is the list the notice panel shows. GetNoticeList loads
 * it from the local "Notice" text asset only when it is null or empty, and SetNoticeList puts
 * server items in front of it. noticeListT is a separate queue: SetNoticeListT replaces it and
 * GetItem drains it from the front.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class NoticeDataManager :MonoBehaviour
{
    public static List<NoticeItem> noticeList ;
    public static List<NoticeItem> noticeListT;

    private int i;

    public static void Init()
    {
        GetNoticeList();
    }

    public static List<NoticeItem> GetNoticeList()
    {
        // Once the list has items, it is not reloaded from the asset.
        if (noticeList != null && noticeList.Count > 0)
        {
            return noticeList;
        }
        noticeList = TextAssetRead.ReadJsonText<List<NoticeItem>>("Notice");
        return noticeList;
    }

    public static void SetNoticeList(List<NoticeItem> list)
    {
        if (noticeList == null)
        {
            noticeList = new List<NoticeItem>();
        }
        List<NoticeItem> tempList = new List<NoticeItem>();

        // A null or empty reply leaves the list as it was, though noticeList has already been
        // created if it was null.
        if (list == null || list.Count <= 0)
        {
            return;
        }
        // New items go first: current [A, B] plus reply [C] gives [C, A, B].
        tempList.AddRange(list);
        tempList.AddRange(noticeList);

        noticeList = tempList;
    }

    public static void SetNoticeListT(List<NoticeItem> list)
    {
        noticeListT = new List<NoticeItem>();
        // Keeps the caller's list object, so GetItem removes items from that same list.
        noticeListT = list;
    }

    public static NoticeItem GetItem()
    {
        // Removes and returns the first item: [X, Y] returns X and leaves [Y]; an empty or null
        // queue returns null.
        if (noticeListT != null && noticeListT.Count > 0)
        {
            NoticeItem item = noticeListT[0];
            noticeListT.Remove(item);
            return item;
        }
        RaceDebug.Log("Notice Item is Null!");
        return null;
    }
}
