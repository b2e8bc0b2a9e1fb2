/// <summary>
/// Six quest states with int values 0 through 5, starting at Upcoming.
/// </summary>
public enum GPGQuestState : int
{
	Upcoming = 0,
	Open = 1,
	Accepted = 2,
	Completed = 3,
	Expired = 4,
	Failed = 5
}
