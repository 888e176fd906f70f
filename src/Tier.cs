/// <summary>
/// Tier number constants; only TIER1, with value 1, is declared.
/// </summary>
public static class Tier
{
	public const int TIER1 = 1;
}
