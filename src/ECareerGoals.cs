/// <summary>
/// Seven career goal kinds; Max equals their count, for use as a loop bound.
/// </summary>
public enum ECareerGoals
{
	WinStreak,
	NumWins,
	Knockouts,
	Submissions,
	Popularity,
	RetireWithNumLosses,
	WinBeltInLeague,
	Max,
}
