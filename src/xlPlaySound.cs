using UnityEngine;

/// <summary>
/// Click sound of a button. The volume is one global value, set from the settings panel.
/// </summary>
public class xlPlaySound : MonoBehaviour
{
    public static float volume = 1f;
}
