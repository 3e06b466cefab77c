/*
 * Shop entry model read from and written to JSON with LitJson. JsonName attributes rename members
 * in the JSON, and JsonIgnore keeps computed values out of the output. ParseJson turns blank or
 * malformed text into either null or an empty item, depending on isCreate.
 */
using LitJson;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// 商店 - 权利道具
/// </summary>
public class ShopItem
{
    private int _number;
    private int _giveNumber;
    public AwardType giveType;
    private int _rmb;
    private string _tipContent;
    public int id;
    public bool isHot;
    public bool isSale;
    /// <summary>
    /// Serialized under the JSON key awards rather than under the member name.
    /// </summary>
    [JsonName("awards")]
    public List<AwardItem> otherAwards;//other awards which were not only gas.
    public ShopItem()
    {
    }

    public ShopItem(int number, int giveNumber, int rmb)
    {
        // These assignments go through the properties, which here only store the value.
        this.number = number;
        this.giveNumber = giveNumber;
        this.rmb = rmb;
    }

    public ShopItem(int id, int number, int giveNumber, int rmb, bool isHot, bool isSale, string tipContent)
    {
        this.id = id;
        this.number = number;
        this.giveNumber = giveNumber;
        this.rmb = rmb;
        this.isHot = isHot;
        this.isSale = isSale;
        this.tipContent = tipContent;
    }

    public ShopItem(int id, int number, int giveNumber, int rmb, bool isHot, bool isSale, string tipContent, AwardType giveType)
    {
        this.id = id;
        this.number = number;
        this.giveNumber = giveNumber;
        this.rmb = rmb;
        this.isHot = isHot;
        this.isSale = isSale;
        this.tipContent = tipContent;
        this.giveType = giveType;
    }

    [JsonName("tip")]
    public string tipContent
    {
        get
        {
            // Regex.Unescape turns escape sequences in the stored text, such as a backslash
            // followed by n, into the characters they stand for.
            return Regex.Unescape(_tipContent.DefaultBlank());
        }
        set
        {
            _tipContent = value;
        }
    }

    public int number
    {
        get
        {
            return _number;
        }
        set
        {
            _number = value;
        }
    }

    [JsonName("give")]
    public int giveNumber
    {
        get
        {
            return _giveNumber;
        }
        set
        {
            _giveNumber = value;
        }
    }

    [JsonIgnore]
    public int totalNumber
    {
        get
        {
            // The bought amount plus the bonus amount: number 60 and giveNumber 6 give 66.
            return giveNumber + number;
        }
    }

    public int rmb
    {
        get
        {
            return _rmb;
        }
        set
        {
            _rmb = value;
        }
    }

    [JsonIgnore]
    public string rmbYuan
    {
        // Divides by 100 as a float, so rmb 650 shows as 6.5 and rmb 600 as 6.
        get { return (rmb / 100f).ToString(); }
    }

    public string ToJson()
    {
        return JsonMapper.ToJson(this);
    }

    public static ShopItem ParseJson(string data)
    {
        return ParseJson(data, false);
    }

    public static ShopItem ParseJson(string data, bool isCreate)
    {
        // Blank data skips parsing and gets the same fallback as a parse failure.
        if (data.IsBlank())
        {
            return isCreate ? new ShopItem() : null;
        }
        try
        {
            return JsonMapper.ToObject<ShopItem>(data);
        }
        catch (Exception ex)
        {
            // The exception is only logged as a warning, so callers learn of a failure only
            // through the null or empty result.
            RaceDebug.LogWarning(ex);
            return isCreate ? new ShopItem() : null;
        }
    }
}
