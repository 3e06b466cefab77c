/// <summary>
/// Power-ups the player owns or uses; stored as the name in "userPowerUps" and as the int in
/// PowerUpList and "vipFreePowerUp". None (-1) means unset; the others index
/// RacerPlayerInfo.usePowerNums (15 slots), the first twelve being uploaded with the score.
/// </summary>
public enum UserPowerUp
{
    None = -1,
    ScoreCard = 0,
    SpeedCard,
    BigBoost,
    Gas,
    ProtectCard,
    ExpCard,
    RelayCard,
    DieRelay,
    Random,
    RandomCar,
    RandomRacer,
    GasConsume,
    RacerAddGas,
    RacerAddScore,
    RacerMagnet,
}
