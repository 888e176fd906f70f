/// <summary>
/// Shrink direction: horizontal or vertical.
/// </summary>
public enum EShrinkType
{
	Horizontal,
	Vertical,
}
