/*
 * Notice data read from JSON, used by the notice panel and its rows. The name, exp and url getters
 * pass the stored text through StringHelper.DefaultBlank and then Regex.Unescape, so escape
 * sequences come out as real characters. The JSON key "goto" maps to panelTo, which decides
 * whether the panel shows its forward button.
 */
using UnityEngine;
using LitJson;
using System.Text.RegularExpressions;

public class NoticeItem : DataModel<NoticeItem>
{
    private NoticeTitle _noticeTitle;
    private NoticeType _noticeType;
    private string _noticeName;
    private string _noticeExp;
    private PanelTo _panelto;
    
    /// <summary>
    /// Unlike the other backing fields, this one is public; reading it directly skips the
    /// unescaping that url does.
    /// </summary>
    public string _url;

    public NoticeTitle title
    {
        get { return _noticeTitle; }
        set { _noticeTitle = value; }
    }

    public NoticeType type
    {
        get { return _noticeType; }
        set { _noticeType = value; }
    }

    public string name
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_noticeName)); }
        set { _noticeName = value; }
    }

    public string exp
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_noticeExp)); }
        set { _noticeExp = value; }
    }

    [JsonName("goto")]
    public PanelTo panelTo
    {
        get { return _panelto; }
        set { _panelto = value; }
    }

    public string url
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_url)); }
        set { _url = value; }
    }
}
