/*
 * Builds the sign-in calendar. It creates one SignInGridItem per day of the current month, gives
 * each the award at the same index of SignInDataManager.signAwardList, and registers it in
 * PanelSignIn's cleared item list. It then enables UIGrid to lay the items out. InitSignIn must
 * run first, because it fills signInAwards.
 */
using UnityEngine;
using System.Collections.Generic;

//奖励方式
public class SignInGrid : MonoBehaviour 
{
	public GameObject perfab;
    private SignInGridItem signGridItem;
    public List<AwardItem> signInAwards;

    public void InitSignIn() 
    {
        signInAwards = GetList();

        SetAwardList();
    }

    public static List<AwardItem> GetList()
    {
        return SignInDataManager.signAwardList;
    }

    public void SetAwardList()
    {
        // February of a non-leap year gives 28 items, so the award list needs at least as many
        // entries as the month has days.
        int days = System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month);

        PanelSignIn.instance.signGridItemList.Clear();

        // A short award list throws at the missing index. That is logged; items already built
        // stay, and the grid is still enabled.
        try
        {
            for (int i = 0; i < days; i++)
            {
                GameObject signGridObj = NGUITools.AddChild(this.gameObject, perfab);
                signGridItem = signGridObj.GetComponent<SignInGridItem>();

                signGridItem.signAward = signInAwards[i];
                // ids are zero-based; the day number elsewhere is id + 1.
                signGridItem.id = i;
                signGridItem.InitSignItem();
                PanelSignIn.instance.signGridItemList.Add(signGridItem);
            }
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("SignInGrid  error!" + e.Message);
        }

        this.GetComponent<UIGrid>().enabled = true;
	}
}
