// Stand-in for NGUI HUD Text's HUDText, which the game copied as xlHUDText: floating text
// (scores, "+1") that rises and fades. Nothing is drawn here, so an added text is not kept.
using UnityEngine;

public class xlHUDText : MonoBehaviour
{
    /// <summary>Shows the value (a number or text) in the colour for stayDuration seconds, then fades it.</summary>
    public void Add(object obj, Color c, float stayDuration)
    {
    }
}
