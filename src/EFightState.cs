/// <summary>
/// Fight progress states: none, end of round or end of fight.
/// </summary>
public enum EFightState
{
	NONE,
	END_ROUND,
	END_FIGHT,
}
