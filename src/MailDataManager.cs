using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the player's mail in memory and in local storage under "mailList", plus the ids of server
/// mail already handled under "MailSerId".
/// </summary>
public class MailDataManager : MonoBehaviour
{
  public static List<MailItem> mailList;
  public static List<MailItem> mailListLocal;
  public static List<int> alreadyMailIdList;

  public static void Init()
  {
    MailDataManager.ReadLocalMailList();
  }

  public static void ReadLocalMailList()
  {
    // Loads from storage only while the in-memory list is empty, so a second Init keeps mail added
    // since.
    if (MailDataManager.mailList != null && MailDataManager.mailList.Count > 0)
      return;
    MailDataManager.mailList = new List<MailItem>();
    MailDataManager.GetLocalMail();
  }

  public static void AddMail(AwardItem awardItem, string des)
  {
    MailItem mailItem = new MailItem();
    mailItem.award = awardItem;
    mailItem.time111 = DateTime.Now;
    mailItem.desc = des;
    if (MailDataManager.mailList == null)
      MailDataManager.mailList = new List<MailItem>();
    MailDataManager.mailList.Add(mailItem);
    MailDataManager.SaveLocalMail();
  }

  /// <summary>
  /// Server mail replaces any mail with the same id, gets the current time as its arrival time, and
  /// then drops ids already recorded as handled.
  /// </summary>
  public static void SetMailList(List<MailItem> _mailList)
  {
    if (_mailList == null || _mailList.Count <= 0)
      return;
    foreach (MailItem mail in _mailList)
    {
      for (int index = 0; index < MailDataManager.mailList.Count; ++index)
      {
        if (MailDataManager.mailList[index].id == mail.id)
          MailDataManager.mailList.Remove(MailDataManager.mailList[index]);
      }
      // Arrival time is reset to now, so the thirty-day limit counts from when the mail reached
      // this device.
      mail.time111 = DateTime.Now;
      MailDataManager.mailList.Add(mail);
    }
    if (MailDataManager.mailList == null || MailDataManager.mailList.Count <= 0)
      return;
    MailDataManager.CheckServeMail();
    MailDataManager.SaveLocalMail();
  }

  public static void SaveLocalMail()
  {
    // Keeps at most 100 mails by dropping the oldest added first.
    while (MailDataManager.mailList.Count > 100)
      MailDataManager.mailList.Remove(MailDataManager.mailList[0]);
    string json = JsonMapper.ToJson((object) MailDataManager.mailList);
    DataStore.SetString("mailList", json);
  }

  public static void GetLocalMail()
  {
    if (!DataStore.HasKey("mailList"))
      return;
    string str = DataStore.GetString("mailList");
    MailDataManager.mailListLocal = JsonMapper.ToObject<List<MailItem>>(str);
    foreach (MailItem mailItem in MailDataManager.mailListLocal)
    {
      // Age in days from DayOfYear; across a new year, 365 is added, e.g. mail from day 360 read
      // on day 10 is 10 + 365 - 360 = 15 days old and kept.
      if (DateTime.Now.Year == mailItem.time111.Year && DateTime.Now.DayOfYear >= mailItem.time111.DayOfYear)
      {
        if (DateTime.Now.DayOfYear - mailItem.time111.DayOfYear < 30)
          MailDataManager.mailList.Add(mailItem);
      }
      else if (DateTime.Now.Year == mailItem.time111.Year + 1 && DateTime.Now.DayOfYear + 365 - mailItem.time111.DayOfYear < 30)
        MailDataManager.mailList.Add(mailItem);
    }
  }

  /// <summary>
  /// Records a server mail id as handled so CheckServeMail filters it out on later syncs.
  /// </summary>
  public static void SaveServeMail(int id)
  {
    if (MailDataManager.alreadyMailIdList == null)
      MailDataManager.alreadyMailIdList = JsonMapper.ToObject<List<int>>(DataStore.GetString("MailSerId")) ?? new List<int>();
    MailDataManager.alreadyMailIdList.Add(id);
    string json = JsonMapper.ToJson((object) MailDataManager.alreadyMailIdList);
    DataStore.SetString("MailSerId", json);
  }

  public static void CheckServeMail()
  {
    string str = DataStore.GetString("MailSerId");
    MailDataManager.alreadyMailIdList = new List<int>();
    MailDataManager.alreadyMailIdList = JsonMapper.ToObject<List<int>>(str);
    if (MailDataManager.alreadyMailIdList == null || MailDataManager.alreadyMailIdList.Count <= 0)
      return;
    // Matches are gathered first and removed afterwards because removing from mailList while
    // looping over it would throw.
    List<MailItem> mailItemList = new List<MailItem>();
    foreach (MailItem mail in MailDataManager.mailList)
    {
      if (MailDataManager.alreadyMailIdList.Contains(mail.id))
        mailItemList.Add(mail);
    }
    for (int index = 0; index < mailItemList.Count; ++index)
      MailDataManager.mailList.Remove(mailItemList[index]);
  }
}
