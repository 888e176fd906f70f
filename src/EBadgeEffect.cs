/// <summary>
/// Eight badge effect identifiers, numbered from zero in declaration order.
/// </summary>
public enum EBadgeEffect
{
	ExChampion,
	FanFavourite,
	GoodStudent,
	JudgesPet,
	MovesTheNeedle,
	SecondPlaceSonnen,
	TrashTalker,
	YouTubeSensation,
}
