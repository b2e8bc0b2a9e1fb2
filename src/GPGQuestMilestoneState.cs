/// <summary>
/// Quest milestone states numbered 0 to 2, from NotCompleted through Claimed.
/// </summary>
public enum GPGQuestMilestoneState : int
{
	NotCompleted = 0,
	CompletedNotClaimed = 1,
	Claimed = 2
}
