/// <summary>
/// Pairs a power-up info object with its relative weight for a weighted draw.
/// </summary>
public class RandomPowerUp
{
  public PowerUpInfo powerUpInfo;
  public int probability;

  public RandomPowerUp(PowerUpInfo powerUpInfo, int probability)
  {
    this.powerUpInfo = powerUpInfo;
    this.probability = probability;
  }
}
