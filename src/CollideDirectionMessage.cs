/*
 * On a trigger entry by a collider whose layer is listed in playerLayer, works out which side of
 * this object was touched. It then sends OnTriggerReceiver to this GameObject with the side, the
 * nearest bounds point and the collider.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Syvelix/CollideDirectionMessage")]
public class CollideDirectionMessage : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    public List<int> playerLayer;
    /// <summary>
    /// The side is kept between entries, so when both offsets truncate to zero the previous side is
    /// sent again.
    /// </summary>
    private CollideDirection collidDirection;

    void OnTriggerEnter(Collider other)
    {
        foreach (int layer in playerLayer)
        {
            if (layer == other.gameObject.layer)
            {
                Vector3 closest = collider.ClosestPointOnBounds(other.transform.position);
                // Offsets are cast to int, which truncates toward zero: x 3.7 against a contact x
                // of 5.2 gives -1.5, then -1, so the side is Right. Gaps under one unit fall
                // through to the z tests.
                if ((int)(transform.position.x - closest.x) < 0)
                {
                    collidDirection = CollideDirection.Right;
                }
                else if ((int)(transform.position.x - closest.x) > 0)
                {
                    collidDirection = CollideDirection.Left;
                }
                else if ((int)(transform.position.z - closest.z) > 0)
                {
                    collidDirection = CollideDirection.After;
                }
                else if ((int)(transform.position.z - closest.z) < 0)
                {
                    collidDirection = CollideDirection.Before;
                }
                object[] argu = new object[3];
                argu[0] = collidDirection;
                argu[1] = closest;
                argu[2] = other;
                gameObject.SendMessage("OnTriggerReceiver", argu, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
