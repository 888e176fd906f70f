/// <summary>
/// The outcome of a fight: win, loss or no contest.
/// </summary>
public enum EFightOutcome
{
	Win,
	Lose,
	NoContest,
}
