/// <summary>
/// Tutorial steps: welcome, moving left, moving right, jump, melon, ending.
/// </summary>
public enum TutorialParts {
	WELCOME,
	GO_LEFT,
	GO_RIGHT,
	JUMP,
	MELON,
	ENDING
}
