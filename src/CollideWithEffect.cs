using UnityEngine;

/// <summary>
/// Spark effects of the older race's car when it rubs the road edge or strikes something.
/// </summary>
public class CollideWithEffect : MonoBehaviour
{
    public static CollideWithEffect instance;

    public GameObject strikeSparks;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Sparks at pos, turned to the side dir points to.
    /// </summary>
    public void ShowStrikeSparks(Vector3 pos, Vector3 dir)
    {
        ShowSparks(pos, Quaternion.AngleAxis(Mathf.Sign(dir.x) * 90f, Vector3.up));
    }

    /// <summary>
    /// Sparks half way from pos along dir over dist, turned about up to the side dir points to.
    /// </summary>
    public void StrikeSparks(Vector3 pos, Vector3 dir, Vector3 up, float dist)
    {
        ShowSparks(pos + dir * (dist * 0.5f), Quaternion.AngleAxis(Mathf.Sign(dir.x) * 90f, up));
    }

    private void ShowSparks(Vector3 pos, Quaternion rotation)
    {
        if (strikeSparks == null)
        {
            return;
        }
        GameObject go = Instantiate(strikeSparks, pos, rotation) as GameObject;
        go.SetActive(true);
        Destroy(go, 1f);
    }
}
