/*
 * Removes its own GameObject on every trigger entry: it is destroyed when isDestory is set and
 * otherwise only deactivated, so it can be reactivated later.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Syvelix/CollideDeactive")]
public class CollideDeactive : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    public List<int> playerLayer;
    [SerializeField]
    [HideInInspector]
    public bool isDestory;

    void OnTriggerEnter(Collider other)
    {
        if (isDestory)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
