// Stand-in for NGUI 3's SpringPanel: while enabled, springs the object's local position towards
// `target`; on arrival it snaps and disables itself.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    protected virtual void Update()
    {
        Transform t = transform;
        float delta = Time.unscaledDeltaTime;
        Vector3 before = t.localPosition;
        Vector3 after = before + (target - before) * (1f - Mathf.Exp(-10f * delta));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        t.localPosition = after;
    }
}
