using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Money, the month end, dilemmas, the social feed and objectives, in the player's scene.
public class MoneyAndMonthEndTests
{
	readonly MainScreen m_Main;
	readonly PlayerStartScreen m_Start;

	public MoneyAndMonthEndTests()
	{
		Begin("MoneyAndMonthEndTests");

		// A gym started without the tutorial, already warned that it has no coaches and shown the hub's nudges
		m_Start = BuildGymScene(true);
		TutorialManager.HasWarnedAboutCoaches = true;
		TutorialManager.HasSeenDebtNudge = true;
		TutorialManager.HasSeenEasyModeNudge = true;
		m_Main = OpenGym();
		CloseModals(0f);
	}

	// Next Month on the hub, then the stack's Next buttons up to the month end menu (or the game over screen)
	static void RunMonthFromHub()
	{
		Press("NextMonthTitle");
		CloseModals(0f);
		Press("Next");
		Press("Next");
		// The warning screen comes only near a game over, and its Confirm moves on.
		if (Current == EScreen.END_GAME_WARNING)
		{
			Press("Confirm");
		}
	}

	static PlayerFighterInfo Recruit()
	{
		PlayerFighterInfo fighter = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(fighter, fighter.MaxContractPercentage);
		return fighter;
	}

	[Fact]
	public void LoanFromTheInvestmentScreenShowsInTheCostsAndIsPaidAtMonthEnd()
	{
		int bank = PlayerData.BankBalance;
		m_Main.ShowInvestment();
		SceneBuilder.RunFor(0.5f);
		InvestmentScreen investment = Screen<InvestmentScreen>(EScreen.INVESTMENT_SCREEN);

		// The store answers unpaid: no cash arrives for a pack
		investment.m_IAPButtons[3].m_Button.Press();
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(bank, PlayerData.BankBalance);

		// $50,000 over one year at 10%: 12 payments of $4,583
		investment.ShowLoanScreen();
		SceneBuilder.RunFor(0.5f);
		LoanScreen loan = Screen<LoanScreen>(EScreen.LOAN);
		loan.m_LoanAmountButtons.m_ButtonColourComponents[2].GetComponent<Button>().Press();
		loan.m_PaymentPeriodButtons.m_ButtonColourComponents[0].GetComponent<Button>().Press();
		Assert.Equal("$4,583", loan.m_MonthlyPayment.text);
		Press("LoanScreenTakeLoanTitle");
		Assert.Equal(bank + 4583 * 12, PlayerData.BankBalance);
		Assert.Equal(4583, PlayerData.Loan.MonthlyPayment);

		Press("Back");
		m_Main.ShowMonthlyCosts();
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(EScreen.MONTHLY_COSTS, Current);
		Assert.Contains("$4,583", View);
		Press("Back");

		// The month end takes the running costs and the loan payment, and the finance sheet lists it
		bank = PlayerData.BankBalance;
		// The net monthly cost: the costs less the training income and the sponsor's payment.
		int running = PlayerData.MonthlyCosts - PlayerData.MonthlyGymTrainingIncome - PlayerData.CorporateSponsorshipAmountAtMonthEnd;
		Press("NextMonthTitle");
		Press("Next");
		Assert.Equal(EScreen.END_OF_MONTH, Current);
		Assert.Contains("$4,583", View);
		// The month end takes the net cost plus one payment: with a net cost of 10,000, the bank
		// falls by 14,583.
		Assert.Equal(bank - running - 4583, PlayerData.BankBalance);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void LoanIsPaidOffAfterItsLastMonth()
	{
		// Each month end repays 100 of the 1,200.
		PlayerData.TakeOutLoan(1200, 100);
		for (int month = 1; month < 12; ++month)
		{
			PlayerData.EndOfMonth();
		}
		// Eleven month ends repay 1,100.
		Assert.Equal(1100, PlayerData.Loan.AmountRepaid);

		PlayerData.EndOfMonth();
		// The twelfth payment clears the loan, and it is removed.
		Assert.Null(PlayerData.Loan);
	}

	[Fact]
	public void NoSecondLoanWhileOneIsBeingPaidOff()
	{
		m_Main.ShowInvestment();
		Run();
		Press("(LoanButton)");
		Press("LoanScreenTakeLoanTitle");
		Assert.Equal(EScreen.INVESTMENT_SCREEN, Current);
		// The loan button is hidden while a loan runs.
		Assert.Null(SceneView.Capture().FindButton("(LoanButton)"));

		// Paid off, the loan button is back
		while (PlayerData.Loan != null)
		{
			PlayerData.EndOfMonth();
		}
		Press("Back");
		m_Main.ShowInvestment();
		Run();
		Assert.NotNull(SceneView.Capture().FindButton("(LoanButton)"));
	}

	[Fact]
	public void SocialButtonPaysItsCashOnceTheServiceCompletes()
	{
		int bank = PlayerData.BankBalance;
		int cash = BalanceDatabase.GetMiscBalanceInt(MiscBalanceKeyStrings.SOCIAL_FOLLOW_CASH, 0);
		m_Main.ShowInvestment();
		Run();
		Press("Follow us | +" + I2.Loc.LocUtils.GetCostString(cash));
		// Pressing the button alone pays nothing.
		Assert.Equal(bank, PlayerData.BankBalance);

		// The log-in is done: the cash is paid and the button says so from then on
		SocialService.Complete();
		Assert.Equal(bank + cash, PlayerData.BankBalance);
		Press("Back");
		m_Main.ShowInvestment();
		Run();
		Assert.Contains("Follow us | Done", View);
		Assert.Contains("Watch a video | +" + I2.Loc.LocUtils.GetCostString(BalanceDatabase.GetMiscBalanceInt(MiscBalanceKeyStrings.VID_WATCH_CASH, 0)), View);
	}

	[Fact]
	public void NextMonthRunsTheMonthEndStackAndMovesTheMonthOn()
	{
		int month = PlayerData.Month;
		RunMonthFromHub();
		Assert.Equal(month + 1, PlayerData.Month);
		Assert.Equal(EScreen.MONTH_END_MAIN_SCREEN, Current);

		// The month end menu's sub-screens come back to it
		MonthEndMainScreen monthEnd = Screen<MonthEndMainScreen>(EScreen.MONTH_END_MAIN_SCREEN);
		monthEnd.ShowSimulatedFights();
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(EScreen.SIMULATED_FIGHTS, Current);
		Press("Back");
		monthEnd.ShowObjectives();
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(EScreen.OBJECTIVES, Current);
		Press("Back");
		Assert.Equal(EScreen.MONTH_END_MAIN_SCREEN, Current);

		Press("Next");
		Assert.Equal(EScreen.MAIN, Current);
		// Leaving the month end clears the month's outgoings.
		Assert.Empty(PlayerData.MonthlyOutgoings);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void RunningOutOfMoneyWarnsThenEndsTheGameAndANewGameStartsFromThere()
	{
		// October: the year's last months are near and the bank is below the bankruptcy limit
		while (PlayerData.Month < 10)
		{
			PlayerData.EndOfMonth();
		}
		PlayerData.BankBalance = -20000;

		Press("NextMonthTitle");
		Press("Next");
		Press("Next");
		Assert.Equal(11, PlayerData.Month);
		Assert.Equal(EScreen.END_GAME_WARNING, Current);
		EndGameWarningScreen warning = Screen<EndGameWarningScreen>(EScreen.END_GAME_WARNING);
		// In month 11, the warning counts two months left.
		Assert.Equal("2", warning.m_MonthsTilEnd.text);
		Assert.Equal("-$10,000", warning.m_LosingAmount.text);
		Press("Confirm");
		Press("Next");
		// The warning alone does not end the game.
		Assert.False(PlayerData.GameOver);

		RunMonthFromHub();
		Press("Next");
		RunMonthFromHub();
		// Two more month ends reach the year end, and only then does the game end.
		Assert.True(PlayerData.GameOver);
		Assert.Equal(EScreen.GAME_OVER, Current);

		Press("GameOverNewGameButtonTitle");
		// The save is erased, and the start screen is shown for a new game.
		Assert.False(PlayerData.HasExistingGame());
		Assert.True(m_Start.gameObject.activeSelf);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void GameEndsOnlyAtTheYearEndAndOnlyBelowTheLimit()
	{
		// Far below the limit in March: no warning yet and no game over
		PlayerData.BankBalance = -50000;
		PlayerData.EndOfMonth();
		Assert.False(PlayerData.ShouldWarnAboutImpendingGameOver);
		Assert.False(PlayerData.GameOver);

		// Above the limit at the year end: the game goes on and there is no warning
		PlayerData.BankBalance = 1000000;
		// Month 1 follows the year end.
		while (PlayerData.Month != 1)
		{
			Assert.False(PlayerData.ShouldWarnAboutImpendingGameOver);
			PlayerData.EndOfMonth();
		}
		Assert.False(PlayerData.GameOver);
	}

	[Fact]
	public void LoanFromTheGameOverScreenLetsTheGymCarryOnOnlyIfItClearsTheLimit()
	{
		while (PlayerData.Month < 12)
		{
			PlayerData.EndOfMonth();
		}
		PlayerData.BankBalance = -70000;
		RunMonthFromHub();
		Assert.Equal(EScreen.GAME_OVER, Current);

		// Too small a loan leaves the gym bankrupt
		PlayerData.TakeOutLoan(10000, 1000);
		// The loan is taken, but the bank stays below the limit.
		Assert.True(PlayerData.GameOver);

		// The game over screen's loan, through the investment screen: back to the hub, and the game goes on
		Screen<GameOverScreen>(EScreen.GAME_OVER).ShowLoanScreen();
		SceneBuilder.RunFor(0.5f);
		Screen<InvestmentScreen>(EScreen.INVESTMENT_SCREEN).ShowLoanScreen();
		SceneBuilder.RunFor(0.5f);
		LoanScreen loan = Screen<LoanScreen>(EScreen.LOAN);
		// The third amount option is enough here to clear the limit.
		loan.m_LoanAmountButtons.m_ButtonColourComponents[2].GetComponent<Button>().Press();
		Press("LoanScreenTakeLoanTitle");
		Assert.Equal(EScreen.MAIN, Current);
		Assert.False(PlayerData.GameOver);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void GameOverIsStillOverAfterARestart()
	{
		while (PlayerData.Month < 12)
		{
			PlayerData.EndOfMonth();
		}
		PlayerData.BankBalance = -70000;
		RunMonthFromHub();
		Assert.Equal(EScreen.GAME_OVER, Current);

		// The game over state comes back with the saved game.
		Restart();
		Assert.Equal(EScreen.GAME_OVER, Current);
		Assert.True(Screen<GameOverScreen>(EScreen.GAME_OVER).IsVisible);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void MonthEndListsOnlyThatMonthsItemsAfterARestart()
	{
		// Spent this month, so the next month end lists it.
		PlayerData.Spend(EOutgoingsReason.GymUpgradeCost, 40000);
		Press("NextMonthTitle");
		Press("Next");
		Assert.Contains("$40,000", View);

		// Out of the month end menu by its upcoming events, then quit on the hub
		Press("Next");
		Screen<MonthEndMainScreen>(EScreen.MONTH_END_MAIN_SCREEN).ShowUpcomingEvents();
		Run();
		Press("Next");
		Assert.Equal(EScreen.MAIN, Current);
		Restart();
		CloseModals();

		Press("NextMonthTitle");
		Press("Next");
		Assert.Equal(EScreen.END_OF_MONTH, Current);
		// After the restart, the previous month's items must not carry into the new list.
		Assert.DoesNotContain("$40,000", View);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	// An unhappy fighter: the first dilemma, once its timer runs out, is the unhappy fighter's
	static PlayerFighterInfo UnhappyFighterDilemma()
	{
		PlayerFighterInfo fighter = Recruit();
		// Happiness is set again each month, for at most six months, stopping once a dilemma is
		// active.
		for (int month = 0; month < 6 && PlayerData.EventManager.ActiveDilemma == null; ++month)
		{
			fighter.RelationshipTracking.SetHappinessPercentage(0.1f);
			PlayerData.EndOfMonth();
		}
		// Fails if another dilemma came first.
		Assert.Equal(EventManager.FIGHTER_UNHAPPY_DILEMMA, PlayerData.EventManager.ActiveDilemma.DilemmaID);
		return fighter;
	}

	void ShowDilemmaFromHub()
	{
		Flow.ShowScreen(EScreen.MAIN);
		SceneBuilder.RunFor(0.5f);
		CloseModals(0f);
		Press("DilemmaButton");
		Assert.Equal(EScreen.DILEMMA, Current);
	}

	[Fact]
	public void DilemmaShowsItsOptionsAndTheChosenOneAppliesItsEffects()
	{
		PlayerFighterInfo fighter = UnhappyFighterDilemma();
		ShowDilemmaFromHub();
		int bank = PlayerData.BankBalance;

		// The bribe: the data's $2,000 and the fighter's happiness set to 60%
		DilemmaScreen screen = Screen<DilemmaScreen>(EScreen.DILEMMA);
		screen.m_Buttons[1].m_Button.GetComponent<Button>().Press();
		SceneBuilder.RunFor(0.5f);

		Assert.Equal(bank - 2000, PlayerData.BankBalance);
		// Compared to three decimal places.
		Assert.Equal(0.6f, fighter.Happiness, 3);
		Assert.Null(PlayerData.EventManager.ActiveDilemma);
		Assert.Equal(EScreen.MAIN, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void DilemmaOptionsReleaseOrRenegotiate()
	{
		PlayerFighterInfo fighter = UnhappyFighterDilemma();
		ShowDilemmaFromHub();
		DilemmaScreen screen = Screen<DilemmaScreen>(EScreen.DILEMMA);

		// Negotiate: the contract screen for the fighter, the dilemma cleared
		screen.SelectOption(0);
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(EScreen.FIGHTER_CONTRACTS, Current);
		Assert.Null(PlayerData.EventManager.ActiveDilemma);

		// Let the fighter leave: released from the gym
		screen.Setup(new EventManager.CurrentDilemma(EventManager.FIGHTER_UNHAPPY_DILEMMA, fighter.Fighter.ID, false));
		screen.SelectOption(2);
		SceneBuilder.RunFor(0.5f);
		Assert.Null(PlayerData.GetFighter(fighter.Fighter.ID));
		Assert.Equal(EScreen.MAIN, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void LettingACoachsContractRunOutEndsItsDilemmaForTheRestOfTheContract()
	{
		Coach coach = CoachGeneration.GenerateCoach(0, 1, 0);
		PlayerData.RecruitCoach(coach, 4, 1000);
		// One month end is enough to raise this coach's contract dilemma.
		PlayerData.EndOfMonth();
		Assert.Equal(EventManager.COACH_CONTRACT_DILEMMA, PlayerData.EventManager.ActiveDilemma.DilemmaID);
		ShowDilemmaFromHub();
		Screen<DilemmaScreen>(EScreen.DILEMMA).SelectOption(1);
		Run();

		// For every month left on the contract, no dilemma comes back.
		while (coach.MonthsRemainingOnContract > 0)
		{
			PlayerData.EndOfMonth();
			Assert.Null(PlayerData.EventManager.ActiveDilemma);
		}
	}

	[Fact]
	public void SigningAndReleasingTweetOneAfterAnotherAndTheFeedCloses()
	{
		// Sign a prospect through its details and the contract screen
		Flow.ShowProspects();
		SceneBuilder.RunFor(0.5f);
		ProspectInfoListEntry entry = SharedScrollListManager.ContentHolder.GetComponentInChildren<ProspectInfoListEntry>();
		entry.GetComponent<Button>().Press();
		SceneBuilder.RunFor(0.5f);
		Press("RecruitFighterButtonTitle");
		Object.FindObjectOfType<FighterSalaryNegotiationScreen>().m_Slider.value = 1;	// the lowest share, which every prospect accepts
		Press("ContractScreenOfferButton");
		PlayerFighterInfo fighter = PlayerData.Fighters[0];

		// Then release him from his details
		Flow.ShowFighterDetailsScreen(fighter);
		SceneBuilder.RunFor(0.5f);
		Screen<FighterDetailsScreen>(EScreen.FIGHTER_DETAILS).ReleaseFighterQuery();
		Press("Yes");

		TweetWindow feed = Singleton<TweetWindow>.Instance;
		TweetInfo[] tweets = feed.m_ContentHolder.GetComponentsInChildren<TweetInfo>();
		// One tweet for the signing and one for the release.
		Assert.Equal(2, tweets.Length);
		Assert.Contains(fighter.NameFull, View);
		Assert.True(SceneView.IsVisible(feed.gameObject));

		feed.m_ButtonText.GetComponentInParent<Button>().Press();
		// Two frames let the close take effect.
		SceneBuilder.RunFrames(2);
		Assert.False(SceneView.IsVisible(feed.gameObject));
		Assert.Empty(feed.m_ContentHolder.GetComponentsInChildren<TweetInfo>());
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void UpgradingTheGymCompletesItsObjectivePaysTheRewardAndShowsTheWindow()
	{
		int bank = PlayerData.BankBalance;
		m_Main.ShowGym();
		SceneBuilder.RunFor(0.5f);
		Screen<GymScreen>(EScreen.GYM).ShowUpgradeScreen();
		SceneBuilder.RunFor(0.5f);
		Press("GymScreenUpgradeButton");
		Press("Yes");

		// The 40,000 upgrade cost less the 10,000 reward leaves the bank 30,000 down.
		Assert.Equal(bank - 40000 + 10000, PlayerData.BankBalance);
		Assert.True(PlayerData.HasCompletedObjective(EObjective.UpgradeGym1));
		ObjectiveCompleteModal modal = Singleton<ObjectiveCompleteModal>.Instance;
		Assert.True(SceneView.IsVisible(modal.m_ModalObject));
		Assert.Equal("Upgrade the gym", modal.m_ObjectiveName.text);
		Assert.Contains("Reward: $10,000 |", View);

		// The objectives screen: the next gym objective is current, the done one is in the completed list
		modal.HideModal();
		m_Main.ShowObjectives();
		SceneBuilder.RunFor(0.5f);
		ObjectivesScreen objectives = Screen<ObjectivesScreen>(EScreen.OBJECTIVES);
		// The completed objective leaves the current list and shows only under completed.
		Assert.DoesNotContain("Upgrade your gym to level 2.", View);
		objectives.ShowCompleted();
		Assert.Contains("Upgrade your gym to level 2.", View);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void ObjectiveIsPaidOnceAndOnlyWhileCurrent()
	{
		int bank = PlayerData.BankBalance;

		PlayerData.Objectives.CompleteObjective(EObjective.RecruitCoach);
		// The second completion pays nothing, so the bank rises by 5,000 once.
		PlayerData.Objectives.CompleteObjective(EObjective.RecruitCoach);
		Assert.Equal(bank + 5000, PlayerData.BankBalance);

		// An objective that is not current pays nothing
		bank = PlayerData.BankBalance;
		// Not the current objective, so it is neither paid nor marked done.
		PlayerData.Objectives.CompleteObjective(EObjective.UpgradeGym3);
		Assert.Equal(bank, PlayerData.BankBalance);
		Assert.False(PlayerData.HasCompletedObjective(EObjective.UpgradeGym3));
	}
}
