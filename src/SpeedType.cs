/// <summary>
/// Unit of a shown speed.
/// </summary>
public enum SpeedType
{
    KMH = 0,
}
