/// <summary>
/// Int-backed leaderboard time scopes, where Unknown is -1 and the rest run 1 to 3.
/// </summary>
public enum GPGLeaderboardTimeScope : int
{
	Unknown = -1,
	Today = 1,
	ThisWeek = 2,
	AllTime = 3
}
