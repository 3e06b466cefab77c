// Stand-in for NGUI 3's UISlider: a progress bar the player can drag; the value is the bar's.
using UnityEngine;

public class UISlider : UIProgressBar
{
}
