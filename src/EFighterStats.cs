/// <summary>
/// The seven core stats end at MAX; Injury comes after it, outside loops bounded by MAX.
/// </summary>
public enum EFighterStats
{
	StrikingOffensive,
	StrikingDefensive,
	GrapplingOffensive,
	GrapplingDefensive,
	WrestlingOffensive,
	WrestlingDefensive,
	Fitness,
	MAX,
	Injury,
	FS_NUM_FIGHTER_STATS,
}
