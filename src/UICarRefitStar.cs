using UnityEngine;

/// <summary>
/// Row of stars showing the level of the attribute chosen in the refit panel: the first level stars
/// show, the rest are hidden.
/// </summary>
public class UICarRefitStar : MonoBehaviour
{
    public static UICarRefitStar instance;

    public GameObject[] stars;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetStar(int level)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < level);
        }
    }
}
