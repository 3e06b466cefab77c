/*
 * Destroys its own GameObject as soon as the component wakes.
 */
using UnityEngine;

public class DebugDestory : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject);
    }

}
