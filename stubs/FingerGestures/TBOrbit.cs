// Stand-in for the FingerGestures toolbox's TBOrbit: an orbiting camera driven by drags; the game
// only turns it on and off.
using UnityEngine;

public class TBOrbit : MonoBehaviour
{
}
