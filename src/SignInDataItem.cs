using System.Collections.Generic;

/// <summary>
/// Sign-in state and the month's awards, saved as "SIGNIN_DATA" (TextAssets/SignInData when
/// nothing is saved). signAward holds one award per day of the month.
/// </summary>
public class SignInDataItem : DataModel<SignInDataItem>
{
    public List<AwardItem> signAward;
    public int signInDays;      // 本月已签到天数
    public int signInLast;      // 上次签到的日期
    public int constNum;        // 补签所需数量
    public AwardType constTyp;  // 补签所需类型
    public int signInState;     // 0：今天未签到
    public List<SignInOtherItem> signOtherItem;
}
