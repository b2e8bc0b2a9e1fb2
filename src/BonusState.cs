/// <summary>
/// Bonus outcome read by TitleMain: nothing due, a growing award, or restart at one.
/// </summary>
public enum BonusState {
	NO_MELONS_YET,
	GET_MELONS,
	RESET
}
