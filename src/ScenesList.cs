/// <summary>
/// Four scene identifiers: first, game, hero choice and intro.
/// </summary>
public enum ScenesList {
	THE_FIRST,
	GAME,
	CHOOSE_HERO,
	INTRO
}
