/// <summary>
/// Participant statuses where Unknown is -1, then NotInvited through Unresponsive run 0 to 6.
/// </summary>
public enum GPGTurnBasedParticipantStatus : int
{
	Unknown = -1,
	NotInvited = 0,
	Invited = 1,
	Joined = 2,
	Declined = 3,
	Left = 4,
	Finished = 5,
	Unresponsive = 6
}
