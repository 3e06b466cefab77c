// Stand-in for NGUI 3's SpringPanel: while enabled, springs the object's local position towards
// `target` (faster with more strength); on arrival it snaps, disables itself and calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    protected virtual void Update()
    {
        Transform t = transform;
        float delta = Time.unscaledDeltaTime;
        Vector3 before = t.localPosition;
        Vector3 after = before + (target - before) * (1f - Mathf.Exp(-strength * delta));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        t.localPosition = after;
        if (!enabled && onFinished != null)
        {
            onFinished();
        }
    }

    /// <summary>Springs the object's panel to `pos`; the object's SpringPanel is added when missing.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
