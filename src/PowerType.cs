/// <summary>
/// Power-ups picked up in a race; the value indexes NormalRaceInfo.powerUps (six slots).
/// </summary>
public enum PowerType
{
    Magnet = 0,
    BigBoost,
    Shield,
    Stealth,
    Shock,
    MachineGun,
}
