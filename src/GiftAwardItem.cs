/*
 * Renders one reward entry as a count label and an icon chosen by reward type. Init must be called
 * after awardItem is assigned.
 */
using UnityEngine;

public class GiftAwardItem : MonoBehaviour
{
    public AwardItem awardItem;

    public UISprite awardIcon;
    public UILabel awardLabel;

    public void Init()
    {
        // The count is prefixed with "X", for example number 3 gives "X3".
        awardLabel.text = "X" + awardItem.number;
        SetAwardIcon();
    }

    private void SetAwardIcon()
    {
        // Reward types not listed leave the icon unchanged. Gold sets the sprite without resizing
        // the widget.
        switch (awardItem.type)
        {
            case AwardType.Gold:
                awardIcon.spriteName = "Gold3";
                break;
            case AwardType.Diamond:
                awardIcon.spriteName = "Diamond3";
                awardIcon.MakePixelPerfect();
                break;
            case AwardType.Gas:
                awardIcon.spriteName = "Gas3";
                awardIcon.MakePixelPerfect();
                break;
        }
    }
}
