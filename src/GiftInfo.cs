/*
 * A purchasable gift read from JSON with a purchase limit, a cost and awards. JSON names limit,
 * cost and st map to limitTimes, costNumber and showType. isHave and isCanBuy are computed from
 * buyTimes and are left out of JSON.
 */
using LitJson;
using System;
using System.Collections.Generic;


using System.Text.RegularExpressions;

public class GiftInfo:DataModel<GiftInfo>
{
    public int id;
    [JsonName("limit")]
    public int limitTimes;
    [JsonName("cost")]
    public int costNumber;
    public AwardType costType;
    private String _tip;
    public int buyTimes;
    public List<AwardItem> awards;

    private bool _enable;

    [JsonName("st")]
    public ShowDialogType showType;

    public String tip
    {
        get{ return Regex.Unescape(StringHelper.DefaultBlank(_tip));}
        set{_tip = value;} 
    }
    [JsonIgnore]
    public bool isHave
    {
        get
        {
            return buyTimes > 0;
        }
    }

    public bool enable
    {
        get { return _enable; }
        set { _enable = value; }
    }

    [JsonIgnore]
    public bool isCanBuy {
        get
        {
            // For example, with limit 1, buyTimes 0 and enable set, the result is true; after one
            // purchase buyTimes is 1 and the result is false. A disabled gift is never buyable.
            return (limitTimes > buyTimes) && enable;
        }
    }
}
