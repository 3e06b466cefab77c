/// <summary>
/// A speed-up pad on the road of the older race.
/// </summary>
public class SpeedUpObject : CollidableObject
{
}
