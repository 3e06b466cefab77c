using UnityEngine;

/// <summary>
/// Holder of the spawned infinite objects of the older race; other scripts reach it through
/// instance.
/// </summary>
public class InfiniteObjectManager : MonoBehaviour
{
    public static InfiniteObjectManager instance;

    void Awake()
    {
        instance = this;
    }
}
