using UnityEngine;

/// <summary>
/// Vector helpers.
/// </summary>
public static class VectorHelper
{
    /// <summary>
    /// Lerps each axis on its own, with t clamped to 0..1 as Mathf.Lerp does.
    /// </summary>
    public static Vector3 Vector3Lerp(Vector3 from, Vector3 to, float time)
    {
        Vector3 v = Vector3.zero;
        v.x = Mathf.Lerp(from.x, to.x, time);
        v.y = Mathf.Lerp(from.y, to.y, time);
        v.z = Mathf.Lerp(from.z, to.z, time);
        return v;
    }
}
