using UnityEngine;

/// <summary>
/// Random helpers.
/// </summary>
public static class RandomHelper
{
    /// <summary>
    /// True or false with even odds.
    /// </summary>
    public static bool RandomBool()
    {
        return Random.Range(0, 2) == 0;
    }
}
