/// <summary>
/// Outline colours for text; TapToPlay asks for the black outline material.
/// </summary>
public enum FontOutlineColor {
    White,
    Black
}
