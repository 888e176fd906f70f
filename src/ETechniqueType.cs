/// <summary>
/// Technique kinds: Striking, StrikingGround and Submission.
/// </summary>
public enum ETechniqueType
{
	Striking,
	StrikingGround,
	Submission,
}
