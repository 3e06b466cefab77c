using UnityEngine;

/// <summary>
/// Scene references of the older race, set in the inspector: the car prefab, the object it is
/// placed under, the car in the scene and the parent of the car's effects.
/// </summary>
public class StaticData : MonoBehaviour
{
    public static StaticData instance;

    public GameObject car;
    public GameObject carAnimObject;
    public GameObject carObject;
    public Transform carEffectTrans;

    void Awake()
    {
        instance = this;
    }
}
