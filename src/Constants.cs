/// <summary>
/// Holds only the nested EIAP enum, with four investment values.
/// </summary>
public static class Constants
{
	public enum EIAP
	{
		Investment1,
		Investment2,
		Investment3,
		Investment4,
	}
}
