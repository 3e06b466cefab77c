/*
 * Feeds keyboard state into RaceInputInfo after clearing it on Awake.
 */
using UnityEngine;

public class SimpleRaceInput : MonoBehaviour
{
    void Awake()
    {
        RaceInputInfo.Init();
    }
    // Use this for initialization
    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
        RaceInputInfo.turnLeftPressed = Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A);
        RaceInputInfo.turnRightPressed = Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D);
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Set only on the frame the key is pressed and never cleared here, so it stays true
            // until something else clears it.
            RaceInputInfo.jumpClicked = true;
        }
    }
}
