/// <summary>
/// Names four modes: main, skills, sponsors and changing the nickname.
/// </summary>
public enum FighterScreenMode
{
	Main,
	Skills,
	Sponsors,
	ChangeNickname,
}
