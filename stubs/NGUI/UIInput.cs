// Stand-in for NGUI 3's UIInput: a text field holding its value (null is kept as "").
using UnityEngine;

public class UIInput : MonoBehaviour
{
    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; }
    }
}
