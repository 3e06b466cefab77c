/*
 * Runs the EventDelegates in onReceiver whenever any collider enters this object's trigger.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Syvelix/CollideMessage")]
public class CollideMessage : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    public List<int> playerLayer;
    public List<EventDelegate> onReceiver = new List<EventDelegate>();

    void OnTriggerEnter(Collider other)
    {
        EventDelegate.Execute(onReceiver);
    }
}
