/// <summary>
/// Portrait data versions: Pre_Sha_Version, then VERSION_0, then VERSION_1.
/// </summary>
public enum EPortraitDataVersion
{
	Pre_Sha_Version,
	VERSION_0,
	VERSION_1,
}
