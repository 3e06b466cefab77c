// Stand-in for NGUI 3's UICamera: the camera that turns touches into NGUI events. No touches
// arrive here, so the current event camera is only what code sets.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera = null;
}
