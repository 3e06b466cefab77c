/*
 * Award record holding a type, an amount and a probability. The type becomes localized display
 * text through a key lookup, and the description is stored raw and unescaped when read.
 */
using LitJson;
using System.Text.RegularExpressions;
public class AwardItem : DataModel<AwardItem>
{
    public AwardType type;

    //类型数量
    public int number;
    public int probability;

    public AwardItem() { }


    public AwardItem(AwardType type, int number)
    {
        this.type = type;
        this.number = number;
    }

    public AwardItem(AwardType type, int number, int probability)
    {
        this.type = type;
        this.number = number;
        this.probability = probability;
    }

    /// <summary>
    /// JsonIgnore keeps this computed display name out of LitJson serialization, so only the stored
    /// fields are written and read.
    /// </summary>
    [JsonIgnore]
    public string getTypeName
    {
        get
        { 
            string typeName = null;
            // Maps each listed type to its text key. Types without a case here, such as Car or
            // Chest, leave the key null and pass null to the lookup.
            switch(type)
            {
                case AwardType.Gold:
                    typeName = "gold";
                    break;
                case AwardType.Diamond:
                    typeName = "diamond";
                    break;
                case AwardType.Gas:
                    typeName = "gas";
                    break;
                case AwardType.PU_BigBoost:
                    typeName = "PU_BigBoost";
                    break;
                case AwardType.PU_DieRelay:
                    typeName = "PU_DieRelay";
                    break;
                case AwardType.PU_ExpCard:
                    typeName = "PU_ExpCard";
                    break;
                case AwardType.PU_Gas:
                    typeName = "PU_Gas";
                    break;
                case AwardType.PU_ProtectCard:
                    typeName = "PU_ProtectCard";
                    break;
                case AwardType.PU_RelayCard:
                    typeName = "PU_RelayCard";
                    break;
                case AwardType.PU_ScoreCard:
                    typeName = "PU_ScoreCard";
                    break;
                case AwardType.PU_SpeedCard:
                    typeName = "PU_SpeedCard";
                    break;
            }
            return TextAssetRead.GetStringByKey(typeName);
        } 
    }

    private string _description;
    public string description
    {
        // Regex.Unescape turns escape sequences stored in the text, such as a literal backslash-n,
        // into the real characters on every read; the setter keeps the raw value.
        get { 
            return Regex.Unescape(StringHelper.DefaultBlank(_description)); 
        }
        set { this._description = value; }
    }
}
