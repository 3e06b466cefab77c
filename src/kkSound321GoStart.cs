/*
 * Scales the attached AudioSource's volume by the global sound-effect volume once at start. If
 * there is no source, nothing changes.
 */
using UnityEngine;

public class kkSound321GoStart : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        AudioSource src = GetComponent<AudioSource>();
		
		if (src != null)
        {
            src.volume = (src.volume * NormalRaceInfo.soundEffectVol);
        }
	}
}
