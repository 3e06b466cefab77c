/*
 * A level row with its award list and a minExp value.
 */
using LitJson;
using System.Collections.Generic;

public class ExpInfo : DataModel<ExpInfo>
{
    public int level;
    public List<AwardItem> awards;
    public int minExp;
}
