/// <summary>
/// Reasons for recorded income, with None as the zero value.
/// </summary>
public enum EIncomeReason
{
	None,
	FighterPurseIncome,
	Objective,
	IAP_Purchase,
	SocialReward,
}
