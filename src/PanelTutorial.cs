/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;
public class PanelTutorial : MonoBehaviour
{
    void Start() 
    {
    }
    void Update() 
    {
    }
}
