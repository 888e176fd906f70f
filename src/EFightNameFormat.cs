/// <summary>
/// Name display formats for fights: Random, Last or Nickname.
/// </summary>
public enum EFightNameFormat
{
	Random,
	Last,
	Nickname,
}
