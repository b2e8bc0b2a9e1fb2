/// <summary>
/// Four per-user match statuses, Invited through MatchCompleted, valued 0 to 3.
/// </summary>
public enum GPGTurnBasedUserMatchStatus : int
{
	Invited = 0,
	AwaitingTurn = 1,
	YourTurn = 2,
	MatchCompleted = 3
}
