/// <summary>
/// Ids of one-time player milestones (Configuration.actionCompleted).
/// </summary>
public class Actions {
	
	public const string DISTANCE_50M = "distance50m";
	public const string DISTANCE_100M = "distance100m";
}
