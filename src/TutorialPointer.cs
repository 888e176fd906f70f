/// <summary>
/// Pointer options in declaration order, from Up as 0 to LHS_BUTTON1 as 4.
/// </summary>
public enum TutorialPointer
{
	Up,
	Down,
	Left,
	Right,
	LHS_BUTTON1,
}
