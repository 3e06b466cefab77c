// Stand-in for the FingerGestures plug-in's FingerGestures: the global touch filter and swipe
// directions. No touches arrive here, so the filter is kept but never asked.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    public enum SwipeDirection
    {
        Right = 1 << 0,
        Left = 1 << 1,
    }

    public static GlobalTouchFilterDelegate GlobalTouchFilter { get; set; }
}
