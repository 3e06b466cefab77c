/// <summary>
/// An infinite object the car can hit; the subclass keeps the side it was hit from while the hit
/// plays out.
/// </summary>
public abstract class CollidableObject : InfiniteObject
{
    protected CollideDirection collideDirection = CollideDirection.None;
    protected bool isColliding;
}
