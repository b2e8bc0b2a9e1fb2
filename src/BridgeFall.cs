/// <summary>
/// A gap in a lane: falling into it kills with its deathType (a fall), by the same trigger rules as
/// an obstacle.
/// </summary>
public class BridgeFall : CollisionObject
{
}
