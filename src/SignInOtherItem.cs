using System.Collections.Generic;

/// <summary>
/// A gift day of the sign-in month: on sign-in day "days" (from 1) the gift's awards are given.
/// </summary>
public class SignInOtherItem : DataModel<SignInOtherItem>
{
    public int days;
    public List<AwardItem> awards;
}
