using LitJson;

/// <summary>
/// One racer of the catalogue (TextAssets/RacerItem, server key "racers"). isHave and level are
/// filled from the owned list by RacerDataManager. The add* values are the racer's bonuses: big
/// boost, magnet and stealth are added as they stand, the others are fractions (0.2 = +20%).
/// </summary>
public class RacerItem : DataModel<RacerItem>
{
    public int id;
    public string name;
    public string imageName;

    public int level;
    public int maxLevel;

    public AwardItem price;     // 购买价格
    public int showFee;         // 直接充值购买时的价格（分）

    [JsonIgnore]
    public bool isHave;

    public UserPowerUp RacerPower;  // 车手技能

    public double addBigBoost;
    public double addMagnet;
    public double addSte;
    public double addExp;
    public double addScore;
    public double addShot;
    public double addShock;

    public static RacerItem RacerClone(RacerItem ri)
    {
        RacerItem item = new RacerItem();
        item.id = ri.id;
        item.name = ri.name;
        item.imageName = ri.imageName;
        item.level = ri.level;
        item.maxLevel = ri.maxLevel;
        item.price = ri.price;
        item.showFee = ri.showFee;
        item.isHave = ri.isHave;
        item.RacerPower = ri.RacerPower;
        item.addBigBoost = ri.addBigBoost;
        item.addMagnet = ri.addMagnet;
        item.addSte = ri.addSte;
        item.addExp = ri.addExp;
        item.addScore = ri.addScore;
        item.addShot = ri.addShot;
        item.addShock = ri.addShock;
        return item;
    }
}
