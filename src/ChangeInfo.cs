/*
 * An exchange offer read from JSON, where the JSON names cost, number and give fill costNumber,
 * addNumber and giveNumber. The tip text is kept raw and its escape sequences are turned into
 * characters each time it is read.
 */
using LitJson;
using System;


using System.Text.RegularExpressions;

public class ChangeInfo:DataModel<ChangeInfo>
{
    [JsonName("cost")]
    public Int32 costNumber;
    public AwardType costType;
    [JsonName("number")]
    public Int32 addNumber;
    [JsonName("give")]
    public Int32 giveNumber;
    public AwardType addType;
    public double scale;
    private String _tip;
    public ChangeInfo(){}

    public ChangeInfo(int costNumber, AwardType costType, int addNumber, AwardType addType, int giveNumber, double scale, String tip)
    {
        this.costNumber = costNumber;
        this.costType = costType;
        this.addNumber = addNumber;
        this.addType = addType;
        this.scale = scale;
        this.tip = tip;
        this.giveNumber = giveNumber;
    }

    /// <summary>
    /// This constructor leaves scale at 0 and the tip unset.
    /// </summary>
    public ChangeInfo(int costNumber, AwardType costType, int addNumber, AwardType addType, int giveNumber)
    {
        this.costNumber = costNumber;
        this.costType = costType;
        this.addNumber = addNumber;
        this.giveNumber = giveNumber;
        this.addType = addType;
    }

    /// <summary>
    /// This value is computed and left out of JSON, so 100 added plus 20 given reads as 120.
    /// </summary>
    [JsonIgnore]
    public int totalNumber { 
        get{
            return addNumber + giveNumber;
        }
    }

    public String tip
    {
        get { return Regex.Unescape(StringHelper.DefaultBlank(_tip)); }
        set { _tip = value; }
    }
    
}
