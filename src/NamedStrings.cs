public static class NamedStrings
{
	public enum Values
	{
		tweet_coach_released,
		tweet_coach_leave,
	}

	// Mono's string hash (h = 31*h + c), which keys the balance data and the saves; .NET's own is randomised per process.
	public static int GetHashCode(string s)
	{
		int hash = 0;
		for (int i = 0; i < s.Length; ++i)
		{
			hash = unchecked((31 * hash) + s[i]);
		}
		return hash;
	}

	public static int GetHashCode(Values v)
	{
		return GetHashCode(v.ToString());
	}
}
