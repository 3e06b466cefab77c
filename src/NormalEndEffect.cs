/*
 * Plays end-of-race effects by activating assigned objects, with the star following the score
 * line. Each method works on the static instance set in Awake and returns early when it is
 * missing.
 */
using UnityEngine;
public class NormalEndEffect : MonoBehaviour
{
    public GameObject scoreLine;
    public GameObject star;
    public GameObject levelUpBar;
    public static NormalEndEffect instance { get; private set; }
    void Awake()
    {
        instance = this;
    }

    public void PlayScoreLine()
    {
        if (!instance)
        {
            return;
        }

        if (instance.scoreLine)
        {
            instance.scoreLine.SetActive(true);
        }

        // Schedules PlayStar on this component 0.4 s later; PlayStar still reads the star from the
        // static instance.
        Invoke("PlayStar", 0.4f);
    }

    public void PlayStar()
    {
        if (!instance)
        {
            return;
        }

        if (instance.star)
        {
            instance.star.SetActive(true);
        }
    }

    public void PlayLevelUpBar()
    {
        if (!instance)
        {
            return;
        }

        if (instance.levelUpBar)
        {
            instance.levelUpBar.SetActive(true);
        }
    }
}
