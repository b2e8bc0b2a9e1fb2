/// <summary>
/// Three toast placements, Top, Bottom and Center, valued 0, 1 and 2.
/// </summary>
public enum GPGToastPlacement : int
{
	Top = 0,
	Bottom = 1,
	Center = 2
}
