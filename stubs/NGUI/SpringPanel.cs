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
}
