/*
 * Floating combo label. ShowCombo places it at the player's screen position with a random vertical
 * offset and sets its text and a size that grows with the combo count. It then replays alpha,
 * scale and position tweens that drift it sideways. ComboFinish destroys the object. Errors, such
 * as a missing tween component, are only logged.
 */
using System;
using UnityEngine;
public class UIComboEffect : MonoBehaviour
{
    public UILabel comboNumber;
    public UILabel comboScore;

    private TweenAlpha comboAlpha;  //0-1
    private TweenScale comboScale;
    private TweenPosition comboPosition;

    public void ComboFinish() 
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public void ShowCombo(int times, int score, Vector3 npcWorldPos, Vector3 playerWorldPos)
    {
        try 
        {
            Vector3 screenPos = xlNGUITools.WorldPosToScreenPos(playerWorldPos);
            // The offset scales with y: with y = 200 the label lands anywhere between -100 and
            // 500.
            float otherY = screenPos.y + (UnityEngine.Random.Range(-1.5f, 1.5f) * screenPos.y);
            transform.localPosition = new Vector3(screenPos.x, otherY);
            comboAlpha = gameObject.GetComponent<TweenAlpha>();
            comboScale = gameObject.GetComponent<TweenScale>();
            float scaleNum = 1f;
            // Scale steps: 3 or fewer gives 0.5, 4 to 6 gives 0.62, more gives 0.75.
            if (times <= 3)
            {
                scaleNum *= 0.5f;
            }
            else if (times <= 6)
            {
                scaleNum *= 0.62f;
            }
            else
            {
                scaleNum *= 0.75f;
            }
            comboScale.to = new Vector3(scaleNum, scaleNum, scaleNum);
            comboNumber.text = times.ToString();
            comboScore.text = "+" + score.ToString();
            comboPosition = gameObject.GetComponent<TweenPosition>();
            comboPosition.from = transform.localPosition;

            // The aspect ratio: a 1920x1080 screen gives 1.78 and the drift is 320 px; a portrait
            // screen drifts less.
            float aspect = (float)Screen.width / Screen.height;
            // The label drifts right when the player is right of the NPC and left otherwise, ties
            // included.
            if (playerWorldPos.x > npcWorldPos.x)
            {
                comboPosition.to = new Vector3(screenPos.x + (aspect * 180), otherY);
            }
            else
            {
                comboPosition.to = new Vector3(screenPos.x - (aspect * 180), otherY);
            }
            comboPosition.ResetToBeginning();
            comboAlpha.ResetToBeginning();
            comboScale.ResetToBeginning();
            comboAlpha.PlayForward();
            comboScale.PlayForward();
            comboPosition.PlayForward();
        }
        catch(Exception e) 
        {
            RaceDebug.LogWarning("Show combo error! " + e.Message);
        }
    }
}
