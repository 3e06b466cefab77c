using UnityEngine;

/// <summary>
/// The garage's particle effects, which would draw over the UI pop-ups. carLine is the line under
/// the car that the power-up list hides. Particles draw nothing here, so switching the effects off
/// and on has nothing to act on.
/// </summary>
public class UIEffectManager : MonoBehaviour
{
    public static UIEffectManager instance;

    public GameObject carLine;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Off while a pop-up is open, on again when it closes.
    /// </summary>
    public static void SetAllEffectState(bool state)
    {
    }

    /// <summary>
    /// The navigation bar's effects, off while the lottery result shows.
    /// </summary>
    public static void SetNavEffectState(bool state)
    {
    }
}
