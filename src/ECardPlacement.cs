/// <summary>
/// Where a fight sits on a card, from the undercard up to the main event.
/// </summary>
public enum ECardPlacement
{
	UnderCard,
	MainCard,
	MainEvent,
}
