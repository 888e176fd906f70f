/// <summary>
/// Three fight intensity levels, ordered from low to high.
/// </summary>
public enum EFightIntensity
{
	Low,
	Normal,
	High,
}
