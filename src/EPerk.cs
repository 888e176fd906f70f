/// <summary>
/// Six perk kinds, numbered from zero in declaration order.
/// </summary>
public enum EPerk
{
	TitleShot,
	MainCard,
	PR,
	Medical,
	Nutritionist,
	Travel,
}
