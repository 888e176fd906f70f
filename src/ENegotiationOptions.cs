/// <summary>
/// Three options, cast to ints and used as zero-based indexes into arrays of offers.
/// </summary>
public enum ENegotiationOptions
{
	Option1,
	Option2,
	Option3,
}
