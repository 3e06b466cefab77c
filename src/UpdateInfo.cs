/*
 * Holds update details from the server, mapped by LitJson through the public properties. Getters
 * normalise the values: strings go through StringHelper.DefaultBlank, and Title and Content are
 * also Regex.Unescape'd so escapes such as \n become real characters. versionCodeInt parses
 * VersionCode for comparison, and status tracks a started download.
 */
using UnityEngine;
using LitJson;

public class UpdateInfo
{
    private string _title;
    private string _content;
    private string _versionCode;
    private string _versionName;
    private int _fileSize;
    private string _url;
    private int _updateType;
    /// <summary>
    /// A plain field that AutoDialogManager sets to 1 when a download starts and back to 0 once
    /// success is reported.
    /// </summary>
    public int status;

    public string Title
    {
        get {
            // Regex.Unescape throws on an unrecognised escape sequence.
            return System.Text.RegularExpressions.Regex.Unescape(StringHelper.DefaultBlank(_title));
        }
        set
        {
            _title = value;
        }
    }

    public string Content
    {
        get {
            return System.Text.RegularExpressions.Regex.Unescape(StringHelper.DefaultBlank(_content));
        }
        set
        {
            _content = value;
        }
    }

    public string VersionCode
    {
        get
        {
            return StringHelper.DefaultBlank(_versionCode);
        }
        set
        {
            _versionCode = value;
        }
    }

    /// <summary>
    /// JsonIgnore keeps this derived value out of JSON. A blank code becomes "0" and so 0; a
    /// non-numeric code makes int.Parse throw.
    /// </summary>
    [JsonIgnore]
    public int versionCodeInt
    {
        get
        {
            string d = StringHelper.DefaultBlank(VersionCode, "0");
            return int.Parse(d);
        }
    }

    public string VersionName
    {
        get
        {
            return StringHelper.DefaultBlank(_versionName);
        }
        set
        {
            _versionName = value;
        }
    }

    public int FileSize
    {
        get
        {
            return _fileSize;
        }
        set
        {
            _fileSize = value;
        }
    }

    public int UpdateType
    {
        get
        {
            return _updateType;
        }
        set
        {
            _updateType = value;
        }
    }

    public string Url
    {
        get
        {
            return StringHelper.DefaultBlank(_url);
        }
        set
        {
            _url = value;
        }
    }

    /// <summary>
    /// Needs title, content and URL all non-blank; the version is compared separately by the
    /// caller.
    /// </summary>
    public bool IsUpdate()
    {
        if (StringHelper.IsBlank(Title))
        {
            return false;
        }
        if (StringHelper.IsBlank(Content))
        {
            return false;
        }
        if (StringHelper.IsBlank(Url))
        {
            return false;
        }
        return true;
    }

    public override string ToString()
    {
        return JsonMapper.ToJson(this);
    }

    /// <summary>
    /// Blank input, or JSON that LitJson cannot map, gives null; the parse failure is logged.
    /// </summary>
    public static UpdateInfo ParseJson(string data)
    {
        if (StringHelper.IsBlank(data))
        {
            return null;
        }
        try
        {
            return JsonMapper.ToObject<UpdateInfo>(data);
        }
        catch (System.Exception e)
        {
            RaceDebug.LogError("Parse UpdateInfo Json Error: " + e);
            return null;
        }
    }
}
