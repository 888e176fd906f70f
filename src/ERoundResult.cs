/// <summary>
/// Who won the round, or a draw; PlayerHasWon is an alias of PlayerFighterWon.
/// </summary>
public enum ERoundResult
{
	PlayerFighterWon,
	OpponentWon,
	Draw,
	PlayerHasWon = PlayerFighterWon,
}
