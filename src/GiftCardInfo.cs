/*
 * A shop gift card or pack read from JSON. The tip, tip1, tip2 and name strings are kept raw and
 * have their escape sequences turned into characters each time they are read. JSON names map give
 * to giveNumber and st to showType, while totalNumber and rmbYuan are computed and left out of
 * JSON. The price rmb is an integer count of hundredths, and rmbYuan turns it into a display
 * string. Number, give count and price go through properties backed by private fields, including
 * when the constructors set them.
 */
using LitJson;
using System;
using System.Collections.Generic;


using System.Text.RegularExpressions;

public class GiftCardInfo:DataModel<GiftCardInfo>
{
    [JsonName("tip")]
    public String tip{
        get{ return Regex.Unescape(StringHelper.DefaultBlank(_tip));}
        set{_tip = value;} 
    }

    [JsonName("tip1")]
    public string tip1
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_tip1)); }
        set { _tip1 = value; }
    }

    [JsonName("tip2")]
    public string tip2
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_tip2)); }
        set { _tip2 = value; }
    }

    public string name
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_name)); }
        set { _name = value; }
    }
    private int _number;
    private int _giveNumber;
    public AwardType giveType;
    int _rmb;
    private String _tip;
    private string _tip1;
    private string _tip2;
    private string _name;
    public int days;
    public AwardType costType;
    public int id;
    public bool isHot;
    public bool isSale;
    public bool enable;
    [JsonName("awards")]
    public List<AwardItem> awards;

    [JsonName("st")]
    public ShowDialogType showType;

	public GiftCardInfo (){}
    /// <summary>
    /// This constructor sets only the amounts and price and leaves id, flags, texts and types at
    /// their defaults.
    /// </summary>
    public GiftCardInfo(int number, int giveNumber, int rmb)
    {
        this.number = number;
        this.giveNumber = giveNumber;
        this.rmb = rmb;
    }

    public GiftCardInfo(int id, int number, int giveNumber, int rmb, bool isHot, bool isSale, String tipContent)
    {
        this.id = id;
        this.number = number;
        this.giveNumber = giveNumber;
        this.rmb = rmb;
        this.isHot = isHot;
        this.isSale = isSale;
        this.tip = tipContent;
    }

    /// <summary>
    /// This is the only constructor that sets giveType, days and name.
    /// </summary>
    public GiftCardInfo(int id, int number, int giveNumber, int rmb, bool isHot, bool isSale, String tipContent, 
                        AwardType giveType , int days,string name)
    {
        this.id = id;
        this.number = number;
        this.giveNumber = giveNumber;
		this.rmb = rmb;
		this.isHot = isHot;
        this.isSale = isSale;
        this.tip = tipContent;
        this.giveType = giveType;
        this.days = days;
        this.name = name;
    }
    [JsonName("give")]
    public int giveNumber
    {
        get { return _giveNumber; }
        set { _giveNumber = value; }
    }

    /// <summary>
    /// For example, number 300 and giveNumber 30 give 330.
    /// </summary>
    [JsonIgnore]
    public int totalNumber {
        get {
			return giveNumber + number;
		}
    }

    public int rmb
    {
        get { return _rmb; }
        set { _rmb = value; }
    }

    [JsonIgnore]
    public String rmbYuan {
        get
        {
            // Divides by 100, so rmb 600 shows "6", 1299 shows "12.99" and 12800 shows "128".
            return (rmb / 100f).ToString();
        }
    }

    public int number
    {
        get { return _number; }
        set { _number = value; }
    }
}
