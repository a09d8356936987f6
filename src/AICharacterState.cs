/// <summary>
/// Seven states an AI character can be in; None is 0, the enum's default value.
/// </summary>
public enum AICharacterState
{
	None,
	Neutral,
	Patrol,
	Follow,
	Attack,
	GetOutFromCar,
	Escape
}
