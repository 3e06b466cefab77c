/*
 * Holds an editable speed-up curve on a component. Its Start and Update do nothing.
 */
using UnityEngine;

public class SpeedUpCfg : MonoBehaviour
{
    public AnimationCurve speedUpCurve;

    void Start()
    {
    }

    void Update()
    {
    }
}
