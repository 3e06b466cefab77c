using UnityEngine;

/// <summary>
/// Sound settings component of the UI audio; the race objects only hold a reference to it.
/// </summary>
public class UISoundConfig : MonoBehaviour
{
}
