/// <summary>
/// Preferred fight location: standing, ground, or going with the flow.
/// </summary>
public enum EFightLocationPreference
{
	Standing,
	GoWithFlow,
	Ground,
}
