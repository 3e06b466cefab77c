// Stand-in for NGUI 3's UIPlayTween, which plays the tweens of a target object; the game only
// keeps a reference to it.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
}
