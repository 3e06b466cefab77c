/*
 * Shows a pickup icon for a power type and replays a scale tween on it. Two private helpers
 * compare a current and a next list of power-ups by type. One reports whether any new type
 * appeared; the other returns which type it was.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Obsolete("Not use,Will be deleted!")]
public class GetPowerUpTween : MonoBehaviour
{
    public UISprite PropSprite;
    public TweenScale propTween;
    private List<CurrentPowerUp> nowCurrentPowers;
    private List<CurrentPowerUp> nextCurrentPowers;


    /// <summary>
    /// A power type not listed in the switch keeps the previous sprite, but the tween still
    /// replays.
    /// </summary>
    public void PlayGetPowerUpTween(PowerType powerType)
    {
        switch (powerType)
        { 
            case PowerType.Magnet:
                PropSprite.spriteName = "InGame_0068_069";
                break;
            case PowerType.BigBoost:
                PropSprite.spriteName = "InGame_0052_053";
                break;
            case PowerType.Shield:
                PropSprite.spriteName = "InGame_0054_055";
                break;
            case PowerType.Stealth:
                PropSprite.spriteName = "InGame_0061_062";
                break;
            case PowerType.Shock:
                PropSprite.spriteName = "InGame_0095_096";
                break;
            case PowerType.MachineGun:
                PropSprite.spriteName = "InGame_0096_097";
                break;
        }
        // Resetting before PlayForward restarts the pop animation from its first frame on repeated
        // pickups instead of continuing mid-way.
        propTween.ResetToBeginning();
        propTween.PlayForward();
    }

    /// <summary>
    /// Returns true as soon as an entry in next has a type that is absent from now. Example: now
    /// [Magnet] and next [Magnet, Shield] gives true. An empty next gives false. Matching is by
    /// currentPowerType only.
    /// </summary>
    private bool IsGetPowerUp(List<CurrentPowerUp> nowCurrentPowers, List<CurrentPowerUp> nextCurrentPowers)
    {
        foreach (CurrentPowerUp nextCurrentPower in nextCurrentPowers)
        {
            bool IsNotHave = true;
            foreach (CurrentPowerUp nowCurrentPower in nowCurrentPowers)
            {
                if (nextCurrentPower.currentPowerType == nowCurrentPower.currentPowerType)
                {
                    IsNotHave = false;
                    break;
                }
            }
            if (IsNotHave)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the last type in next that is missing from now. Example: now empty and next [Shield,
    /// Shock] gives Shock. When nothing is new it returns Magnet, which cannot be told apart from a
    /// real new Magnet, so IsGetPowerUp is the check to use first.
    /// </summary>
    private PowerType getPowerUp(List<CurrentPowerUp> nowCurrentPowers, List<CurrentPowerUp> nextCurrentPowers)
    {
        PowerType currerentPowerType = PowerType.Magnet;
        foreach (CurrentPowerUp nextCurrentPower in nextCurrentPowers)
        {
            bool IsNotHave = true;
            foreach (CurrentPowerUp nowCurrentPower in nowCurrentPowers)
            {
                if (nextCurrentPower.currentPowerType == nowCurrentPower.currentPowerType)
                {
                    IsNotHave = false;
                    break;
                }
            }
            if (IsNotHave)
            {
                currerentPowerType = nextCurrentPower.currentPowerType;

            }
        }
        return currerentPowerType;
    }
    // Use this for initialization
    void Start()
    {
        // Starts with an empty list of currently held power-ups.
        nowCurrentPowers = new List<CurrentPowerUp>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
