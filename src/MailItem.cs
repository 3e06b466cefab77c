/*
 * Data model for one mail, read from and written to JSON through LitJson. The name, desc and url
 * getters pass the stored text through StringHelper.DefaultBlank and then Regex.Unescape, so an
 * escaped "\n" in the data becomes a real line break; time skips the unescaping. The JSON key
 * "goto" maps to panelTo. ParseJson returns null for blank input and for input that fails to
 * parse, logging the error.
 */
using System.Text.RegularExpressions;
using System;
using LitJson;

public class MailItem
{
    public int id;        //邮件ID（bigint）
    private string _name;        //发件人昵称（varchar32）
    private string _desc;        //邮件描述（varchar256）
    private string _time;        //发送时间（timestamp）
    private AwardItem _award;      //附件类型
    private PanelTo _panelTo;   //跳转去的界面
    private string _url;

    /// <summary>
    /// The date shown by MailGridItem; it is separate from the string time property.
    /// </summary>
    public DateTime time111;

    public string name
    {
        // Regex.Unescape throws ArgumentException on a malformed escape, such as a lone trailing
        // backslash.
        get { return Regex.Unescape(StringHelper.DefaultBlank(_name));}
        set { _name = value; }
    }

    public string desc
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_desc)); }
        set { _desc = value; }
    }

    public string time
    {
        get { return StringHelper.DefaultBlank(_time); }
        set { _time = value; }
    }

    public AwardItem award
    {
        get { return _award; }
        set { _award = value; }
    }

    [JsonName("goto")]
    public PanelTo panelTo
    {
        get { return _panelTo; }
        set { _panelTo = value; }
    }

    public string url
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_url)); }
        set { _url = value; }
    }

    public override string ToString()
    {
        return JsonMapper.ToJson(this);
    }

    public static MailItem ParseJson(string data)
    {
        if (StringHelper.IsBlank(data))
        {
            return null;
        }
        try
        {
            return JsonMapper.ToObject<MailItem>(data);
        }
        catch (Exception e)
        {
            RaceDebug.LogError("Parse UpdateInfo Json Error: " + e);
            return null;
        }
    }
}
