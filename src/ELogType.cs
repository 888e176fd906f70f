/// <summary>
/// Log type values; only the standard type is declared.
/// </summary>
public enum ELogType
{
	ELT_STANDARD,
}
