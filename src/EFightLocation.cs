/// <summary>
/// Standing or ground fight locations; Max equals the count of four.
/// </summary>
public enum EFightLocation
{
	Standing,
	Ground_Submission,
	Ground_Striking,
	Ground,
	Max,
}
