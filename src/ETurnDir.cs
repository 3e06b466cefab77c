/// <summary>
/// Steering direction of a vehicle; None is the default, going straight.
/// </summary>
public enum ETurnDir
{
    None = 0,
    Left,
    Right,
}
