/// <summary>
/// Six participant result outcomes valued 0 to 5, starting with Win.
/// </summary>
public enum GPGTurnBasedParticipantResultStatus : int
{
	Win = 0,
	Loss = 1,
	Tie = 2,
	None = 3,
	Disconnect = 4,
	Disagreed = 5
}
