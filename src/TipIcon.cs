/*
 * Numeric badge that another component drives by writing number. Update touches the icon and label
 * only when number differs from the last value it rendered. Because of ExecuteInEditMode, the same
 * logic also runs in the editor.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class TipIcon : MonoBehaviour
{
    public UILabel numberLabel;                     //数字
    public UISprite iconSprite;
    [System.NonSerialized]
    public int number;

    /// <summary>
    /// Starts at -1 so the first Update always renders, even when number is 0.
    /// </summary>
    private int tempNum = -1;

    void Update()
    {
        try
        {
            if (tempNum == number)
            {
                return;
            }

            // Positive counts show both icon and label; zero or negative counts hide both.
            if (number > 0)
            {
                iconSprite.gameObject.SetActive(true);
                numberLabel.gameObject.SetActive(true);

                // Display is capped at two digits, for example 150 shows "99".
                if (number > 99)
                {
                    numberLabel.text = "99";
                }
                else
                {
                    numberLabel.text = number.ToString();
                }

                tempNum = number;
            }
            else
            {
                iconSprite.gameObject.SetActive(false);
                numberLabel.gameObject.SetActive(false);
                // Recorded for zero too, so the badge shows again when the same count comes back.
                tempNum = number;
            }
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("Update Tip Icon Error!" + e.Message);
        }
    }
}
