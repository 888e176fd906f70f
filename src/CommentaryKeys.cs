/// <summary>
/// Holds fixed integer keys under names for callers to refer to.
/// </summary>
public class CommentaryKeys
{
	public const int FIRST = 66902672;
	
	public const int FIRST_TITLE = -1915667511;

	public const int OTHER = 75532016;

	public const int FINAL = 66898262;

	public const int FINAL_TITLE = 1203273231;
}
