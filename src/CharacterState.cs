/// <summary>
/// Enumerates five character states with implicit values zero through four in declaration order.
/// </summary>
public enum CharacterState
{
	IdleEnter,
	ShirtUp,
	PantDown,
	IdleReady,
	Scare
}
