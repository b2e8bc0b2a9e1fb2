/// <summary>
/// Horizontal alignment choices: left, right or centred, matching VAlign.
/// </summary>
public enum HAlign {
    Left,
    Right,
    Center
}
