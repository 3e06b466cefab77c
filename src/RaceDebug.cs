/*
 * Static wrappers that forward each call unchanged to UnityEngine.Debug, so game code logs through
 * one class.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's log: every message goes to UnityEngine.Debug.
/// </summary>
public class RaceDebug
{
    /// <summary>
    /// Write-only: sets Unity's developer console visibility and has no getter.
    /// </summary>
    public static bool developerConsoleVisible
    {
        set { Debug.developerConsoleVisible = value; }
    }

    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    public static void LogException(Exception exception)
    {
        Debug.LogException(exception);
    }
}
