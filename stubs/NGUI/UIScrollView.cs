// Stand-in for NGUI 3's UIScrollView: a draggable clipped view. Nothing is dragged or drawn here;
// the notifications are kept for the code that sets them.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onStoppedMoving;

    /// <summary>Scrolls by a wheel delta; there is no content movement here.</summary>
    public void Scroll(float delta) { }
}
