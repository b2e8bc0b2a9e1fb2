/// <summary>
/// Turn-based match statuses with int values 0 through 5, starting at AutoMatching.
/// </summary>
public enum GPGTurnBasedMatchStatus : int
{
	AutoMatching = 0,
	Active = 1,
	Complete = 2,
	Canceled = 3,
	Expired = 4,
	Deleted = 5
}
