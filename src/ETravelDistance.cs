/// <summary>
/// Travel distance bands, ordered from local to long.
/// </summary>
public enum ETravelDistance
{
	Local,
	In_Region,
	Short,
	Medium,
	Long,
}
