// Stand-in for the FingerGestures plug-in's TapRecognizer: a component that would send tap
// events; the game only turns it on and off.
using UnityEngine;

public class TapRecognizer : MonoBehaviour
{
}
