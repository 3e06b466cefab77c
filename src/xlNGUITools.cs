using UnityEngine;

/// <summary>
/// Small helpers on top of NGUITools for buttons, labels and world-to-UI positions.
/// </summary>
public static class xlNGUITools
{
    public static void SetActive(Component widget, bool state)
    {
        NGUITools.SetActive(widget.gameObject, state);
    }

    /// <summary>
    /// True when the widget is enabled and its object is shown.
    /// </summary>
    public static bool GetActive(this Behaviour widget)
    {
        return widget != null && widget.enabled && widget.gameObject.activeSelf;
    }

    /// <summary>
    /// A button used as a tab carries a UIToggle; this reads whether that tab is on.
    /// </summary>
    public static bool GetButtonToggle(UIButton button)
    {
        UIToggle toggle = button.GetComponentInChildren<UIToggle>();
        return toggle != null && toggle.value;
    }

    /// <summary>
    /// Turns the button's own behaviour off, so it no longer reacts with hover and press colours.
    /// </summary>
    public static void DisableButton(UIButton button)
    {
        button.enabled = false;
    }

    /// <summary>
    /// Like NGUITools.AddChild, but the child keeps the layer of its prefab (used for 3D cars and
    /// effects).
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// World position seen by the main camera, as a position under a UI root whose origin is the
    /// middle of the screen (one unit to a pixel).
    /// </summary>
    public static Vector3 WorldPosToScreenPos(Vector3 worldPos)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        return new Vector3(screenPos.x - Screen.width * 0.5f, screenPos.y - Screen.height * 0.5f, 0f);
    }
}
