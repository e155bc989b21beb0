/// <summary>
/// Game phases; CharacterControl raises End when the player's health runs out.
/// </summary>
public enum GameState
{
	Start,
	End
}
