/*
 * On every trigger exit, sends OnTriggerExitReceiver with the leaving collider to this
 * GameObject's components; a missing receiver is not an error.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Syvelix/Collide Exit Message")]
public class CollideExitMessage : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    public List<int> playerLayer;
    [SerializeField]
    public LayerMask mLayer;
    private void OnTriggerExit(Collider other)
    {
        gameObject.SendMessage("OnTriggerExitReceiver", other, SendMessageOptions.DontRequireReceiver);
    }
}
