/// <summary>
/// How a death happens: a collision, or a fall forward, left or right.
/// </summary>
public enum DeathType {
	Collide,
    FallForward,
    FallLeft,
    FallRight
}
