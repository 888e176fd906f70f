/// <summary>
/// Text style names; EVENT_TITLE is the only member, with value 0.
/// </summary>
public enum TextStyleType
{
	EVENT_TITLE,
}
