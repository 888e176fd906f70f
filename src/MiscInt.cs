// Integer misc-balance keys read through the MiscInt name
public static class MiscInt
{
	public const int StartingBankBalance = MiscBalanceKeyStrings.STARTING_BANK_BALANCE;
	public const int MonthsBetweenNudge = MiscBalanceKeyStrings.MONTHS_BETWEEN_NUDGES;
}
