// Stand-in for NGUI HUD Text's UIFollowTarget, which the game copied as xlUIFollowTarget: keeps a
// UI object over a 3D target as seen by gameCamera. Nothing is drawn here, so the object stays put.
using UnityEngine;

public class xlUIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
}
