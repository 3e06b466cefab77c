/*
 * One day cell of the sign-in calendar. InitSignItem shows its award's icon and count, turns days
 * listed in otherAwardDayList into a Gift award shown with count 1, and ticks the cell once the
 * day is signed. A click opens the remind panel for gift days and the award explanation panel
 * otherwise.
 */
using UnityEngine;

public class SignInGridItem : MonoBehaviour
{
	public AwardItem signAward;
    public int id;
    public UISprite signInIcon;
    public UILabel signInNum;
    public UISprite signInBg;
    public GameObject check;
    private bool isGift;

	void Start () 
    {
        // Multiplies the current scale, so the cell ends at 80% of its size as added by
        // NGUITools.AddChild.
        transform.localScale *= 0.8f;
	}


    public void OnClick()
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        if (isGift)
        {
            PanelSignIn.instance.ShowRemindPanel(1 + id);
        }
        else
        {
            PanelSignIn.instance.ShowPanelExp(signAward.type, 
            transform.position, SpriteInfo.GetAwardName(signAward.type), SpriteInfo.GetAwardExplain(signAward.type));
        }
    }

    #region 签到奖励（普通奖励）

    

    public void InitSignItem() 
    {
        try
        {
            // otherAwardDayList holds one-based day numbers: id 6 matches day 7. signAward.type is
            // overwritten, so the icon lookup and OnClick both see Gift.
            if (SignInDataManager.otherAwardDayList.Contains(1 + id)) 
            {
                signAward.type = AwardType.Gift;
                isGift = true;
                signInNum.text = "1";
            }
            else
            {
                signInNum.text = "" + signAward.number;
            }
            signInIcon.spriteName = SpriteInfo.Garage.GetIconByType(signAward.type);

            // With 5 days signed, ids 0 to 4 get the check mark.
            if (SignInDataManager.signInDays > id)
            {
                check.gameObject.SetActive(true);
            }
        }
        catch (System.Exception e)
        {
            RaceDebug.Log("SignGridItem error:" + e.ToString());
        }
    }
    #endregion
}
