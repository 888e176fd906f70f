/// <summary>
/// Travel cost tiers, ordered from cheap to expensive.
/// </summary>
public enum ETravelCost
{
	Cheap,
	Standard,
	Expensive,
}
