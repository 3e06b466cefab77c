// Stand-in for the FingerGestures plug-in's gesture events (Gesture, TapGesture, SwipeGesture), as
// passed to the handlers of recognized gestures. No gestures are recognized here.
using UnityEngine;

public class Gesture
{
    /// <summary>The object under the finger when the gesture was recognized.</summary>
    public GameObject Selection { get; set; }
}

public class TapGesture : Gesture
{
}

public class SwipeGesture : Gesture
{
    public FingerGestures.SwipeDirection Direction { get; set; }
}
