/// <summary>
/// Exposes six tweet ids as integer aliases of TweetCategory constants, so code can name these
/// texts by dilemma or screenshot, with the values unchanged.
/// </summary>
public static class ETweetId
{
	public const int TweetsDilemmas_FailedDrugTest_Misc = TweetCategory.D_PED_FAIL;
	public const int TweetsDilemmas_FailedDrugTest_OppWin = TweetCategory.D_PED_FAIL_OPPONENT;
	public const int TweetsDilemmas_FailedDrugTest_OppLost = TweetCategory.D_PED_FAIL_OPPONENT_NC;
	public const int TweetsDilemmas_FailedDrugTest_BanFighter = TweetCategory.FIGHTER_KEEP_WITH_DRUG_BAN;
	public const int TweetsDilemmas_Misc_FighterZeroReputation = TweetCategory.FIGHTER_OPPONENT_CAUGHT_PEDS;
	public const int TweetsScreenshots_DrugBanFighter = TweetCategory.DRUG_TEST_FAIL;
}
