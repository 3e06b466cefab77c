/// <summary>
/// Kind of an infinite object, set by the subclass in init.
/// </summary>
public enum ObjectType
{
    Obstacle = 0,
    PowerUp,
    Scene,
}
