/// <summary>
/// A coin on the road of the older race; coinValue is added to the run's gold when collected.
/// </summary>
public class CoinObject : CollidableObject
{
    public int coinValue = 1;
}
