/// <summary>
/// How a fight ended; Max equals the count of five results.
/// </summary>
public enum EFightResult
{
	Knockout,
	Stoppage,
	Unknown,
	UnanimousDecision,
	SplitDecision,
	Max,
}
