/// <summary>
/// Three cherry colours used by the game: red, yellow, green.
/// </summary>
public enum CherryType {
	RED,
	YELLOW,
	GREEN
}
