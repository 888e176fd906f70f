/// <summary>
/// Gives four MiscBalanceKeyStrings int constants second names; each holds the same value as the
/// constant it copies.
/// </summary>
public static class TermConstStrings
{
	public const int Misc_Ban_Drug_Test_Min = MiscBalanceKeyStrings.DRUG_BAN_TIME_MIN;
	public const int Misc_Ban_Drug_Test_Max = MiscBalanceKeyStrings.DRUG_BAN_TIME_MAX;
	public const int Misc_Ban_Drug_Test_Gym_Rep_Loss_If_Banned = MiscBalanceKeyStrings.GYM_REP_ADJUST_KEEP_DRUG_CHEAT;
	public const int Misc_Release_Fighter_Gym_Rep_Loss = MiscBalanceKeyStrings.GYM_REP_ADJUST_FIRE_DRUG_CHEAT;
}
