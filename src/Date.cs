/// <summary>
/// Month arithmetic: month 11 of year 5 plus 3 gives month 2 of year 6.
/// </summary>
public static class Date
{
	public static void AddMonths(int month, int year, int monthsToAdd, ref int outMonth, ref int outYear)
	{
		int total = (year * 12) + (month - 1) + monthsToAdd;
		outYear = total / 12;
		outMonth = (total % 12) + 1;
	}
}
