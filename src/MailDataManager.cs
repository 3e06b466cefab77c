/*
 * Maintains the static mail list. ReadLocalMailList loads saved mail from DataStore once and keeps
 * items under 30 days old. AddMail appends a local mail, and SetMailList merges passed-in mails by
 * id. SetMailList and AddMail end in SaveLocalMail, which caps the stored list at 100. Ids of
 * handled server mails are kept under "MailSerId", and CheckServeMail drops matching mails from
 * the list.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MailDataManager : MonoBehaviour
{
  public static List<MailItem> mailList;
  public static List<MailItem> mailListLocal;
  public static List<int> alreadyMailIdList;

  public static void Init()
  {
    ReadLocalMailList();
  }

  public static void ReadLocalMailList()
  {
    // Loads only while the list is null or empty, so a second Init keeps the current list.
    if (mailList != null && mailList.Count > 0)
      return;
    mailList = new List<MailItem>();
    GetLocalMail();
  }

  public static void AddMail(AwardItem awardItem, string des)
  {
    MailItem mailItem = new MailItem();
    mailItem.award = awardItem;
    mailItem.time111 = DateTime.Now;
    mailItem.desc = des;
    if (mailList == null)
      mailList = new List<MailItem>();
    mailList.Add(mailItem);
    SaveLocalMail();
  }

  public static void SetMailList(List<MailItem> _mailList)
  {
    if (_mailList == null || _mailList.Count <= 0)
      return;
    // A mail whose id already exists replaces the old one, and its time is reset to now.
    foreach (MailItem mail in _mailList)
    {
      for (int index = 0; index < mailList.Count; ++index)
      {
        if (mailList[index].id == mail.id)
          mailList.Remove(mailList[index]);
      }
      mail.time111 = DateTime.Now;
      mailList.Add(mail);
    }
    if (mailList == null || mailList.Count <= 0)
      return;
    CheckServeMail();
    SaveLocalMail();
  }

  public static void SaveLocalMail()
  {
    // Removes from the front, which holds the earliest-added mails because additions append.
    while (mailList.Count > 100)
      mailList.Remove(mailList[0]);
    string json = JsonMapper.ToJson(mailList);
    DataStore.SetString("mailList", json);
  }

  public static void GetLocalMail()
  {
    if (!DataStore.HasKey("mailList"))
      return;
    string json = DataStore.GetString("mailList");
    mailListLocal = JsonMapper.ToObject<List<MailItem>>(json);
    foreach (MailItem mailItem in mailListLocal)
    {
      // Age is counted in days from year and day-of-year. If today is day 10 and a mail is from
      // day 350 of last year, 10 + 365 - 350 = 25, so the mail stays.
      if (DateTime.Now.Year == mailItem.time111.Year && DateTime.Now.DayOfYear >= mailItem.time111.DayOfYear)
      {
        if (DateTime.Now.DayOfYear - mailItem.time111.DayOfYear < 30)
          mailList.Add(mailItem);
      }
      else if (DateTime.Now.Year == mailItem.time111.Year + 1 && DateTime.Now.DayOfYear + 365 - mailItem.time111.DayOfYear < 30)
        mailList.Add(mailItem);
    }
  }

  public static void SaveServeMail(int id)
  {
    if (alreadyMailIdList == null)
      alreadyMailIdList = JsonMapper.ToObject<List<int>>(DataStore.GetString("MailSerId")) ?? new List<int>();
    alreadyMailIdList.Add(id);
    string json = JsonMapper.ToJson(alreadyMailIdList);
    DataStore.SetString("MailSerId", json);
  }

  public static void CheckServeMail()
  {
    string json = DataStore.GetString("MailSerId");
    alreadyMailIdList = new List<int>();
    alreadyMailIdList = JsonMapper.ToObject<List<int>>(json);
    if (alreadyMailIdList == null || alreadyMailIdList.Count <= 0)
      return;
    // Matches are collected first and removed afterwards, because removing from mailList inside
    // the foreach would throw InvalidOperationException.
    List<MailItem> handledMails = new List<MailItem>();
    foreach (MailItem mail in mailList)
    {
      if (alreadyMailIdList.Contains(mail.id))
        handledMails.Add(mail);
    }
    for (int index = 0; index < handledMails.Count; ++index)
      mailList.Remove(handledMails[index]);
  }
}
