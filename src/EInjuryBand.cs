/// <summary>
/// Injury length bands, ordered from minimum to long.
/// </summary>
public enum EInjuryBand
{
	Minimum,
	Short,
	Medium,
	Long,
}
