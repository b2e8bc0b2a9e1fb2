/// <summary>
/// Names of the scenes the game loads, as string constants.
/// </summary>
public class Scenes {
	
	public const string THE_FIRST = "TheFirst";
	public const string GAME = "Game";
	public const string CHOOSE_HERO = "ChooseHero";
}
