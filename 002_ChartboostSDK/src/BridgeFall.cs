// A gap in a lane: falling into it kills with its deathType (a fall), by the same trigger rules as an obstacle.
public class BridgeFall : CollisionObject
{
}
