using UnityEngine;

/// <summary>
/// Sits on a scroll view and puts it back where it started, so a list opens at its first item.
/// </summary>
public class ResetScroll : MonoBehaviour
{
    private Vector3 startPosition;
    private bool hasStart = false;

    void Awake()
    {
        KeepStart();
    }

    private void KeepStart()
    {
        if (!hasStart)
        {
            startPosition = transform.localPosition;
            hasStart = true;
        }
    }

    public void resetScrollState()
    {
        // An owner's OnEnable may call this before Awake has run here.
        KeepStart();
        transform.localPosition = startPosition;
    }
}
