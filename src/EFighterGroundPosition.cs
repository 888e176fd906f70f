/// <summary>
/// Top or bottom ground position; Max equals the count of two.
/// </summary>
public enum EFighterGroundPosition
{
	Top,
	Bottom,
	Max,
}
