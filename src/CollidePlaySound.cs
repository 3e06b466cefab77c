/*
 * Plays audioClip once per trigger entry through NGUI's sound helper, using a volume from 0 to 1
 * and a pitch from 0 to 2, as the inspector ranges allow.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Syvelix/CollidePlaySound")]
public class CollidePlaySound : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    public List<int> playerLayer;
    [HideInInspector]
    [SerializeField]
    public AudioClip audioClip;
    [Range(0f, 1f)]
    [HideInInspector]
    [SerializeField]
    public float volume = 1f;
    [Range(0f, 2f)]
    [HideInInspector]
    [SerializeField]
    public float pitch = 1f;
    void OnTriggerEnter(Collider other)
    {
        NGUITools.PlaySound(audioClip, volume, pitch);
    }
}
