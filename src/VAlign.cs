/// <summary>
/// Vertical alignment choices: top, bottom or centred, matching HAlign.
/// </summary>
public enum VAlign {
    Top,
    Bottom,
    Center
}
