/*
 * Static turn and jump flags that an input component writes and other code reads; Init clears all
 * three.
 */
using UnityEngine;

public static class RaceInputInfo
{
    public static bool turnLeftPressed = false;

    public static bool turnRightPressed;
    public static bool jumpClicked;

    public static void Init()
    {
        turnLeftPressed = false;
        turnRightPressed = false;
        jumpClicked = false;	
    }	
}
