/// <summary>
/// Text ID constants kept as fixed integers; CAREER_MILESTONE_16 is the only one.
/// </summary>
public static class UniqueTextID
{
	public const int CAREER_MILESTONE_16 = 1238796949; // "CAREER_MILESTONE_16"
}
