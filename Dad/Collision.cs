// Collision results and the small enums that describe sides and axes.
namespace Dad
{
    /// <summary>The side of the other collider that was touched.</summary>
    public enum CollisionSide
    {
        Left,
        Right,
        Top,
        Bottom,
        TOP = Top,
    }

    /// <summary>A left or right side, as of a level or a ledge.</summary>
    public enum Side
    {
        Left,
        Right,
    }

    public enum Axis2D
    {
        X,
        Y,
        Horizontal = X,
        Vertical = Y,
        x = X,
    }

    /// <summary>
    /// One overlap found by a collider: the collider it hit and which side of that collider was
    /// touched, e.g. Top when landing on it from above.
    /// </summary>
    public class Collision
    {
        public Collider Collider { get; private set; }
        public CollisionSide Side { get; private set; }

        public Collision(Collider _collider, CollisionSide _side)
        {
            Collider = _collider;
            Side = _side;
        }
    }
}
