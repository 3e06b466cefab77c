/*
 * A refit level row read through DataModel, holding its cost and three numeric values.
 */
using LitJson;



public class CarRefit:DataModel<CarRefit>
{
    public int level;
    public AwardType costType;
    public int cost;
    public double value;
    public double showVal;
    public double barVal;
}
