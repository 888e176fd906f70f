using System.Collections.Generic;
using System.IO;
using Host;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The hub and the screens reached from it (fight offers, investment, options), in the player's scene.
public class HubScreensTests
{
	readonly MainScreen m_Main;
	readonly PlayerStartScreen m_Start;

	public HubScreensTests()
	{
		EngineLoop.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "HubScreensTests");
		if (Directory.Exists(dir))
		{
			Directory.Delete(dir, true);
		}
		Application.persistentDataPath = dir;

		SceneBuilder.BuildMainScene();
		SceneBuilder.RunFrames(2);

		// A gym started without the tutorial (so the screens' help texts do not pop up on first visits)
		m_Start = Object.FindObjectOfType<PlayerStartScreen>();
		m_Start.gameObject.SetActive(false);
		TutorialManager.Stage = TutorialStage.FINISHED;
		TutorialManager.IsIgnoringTutorial = true;
		PlayerData.SetPlayerStartData("Iron Den", new WeightClassSet(), "NV");
		PlayerData.SetLastUpdateNotesSeenToCurrent();
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
		SceneBuilder.RunFor(0.5f);

		m_Main = (MainScreen)Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.MAIN);
		CloseModals();
	}

	static void CloseModals()
	{
		while (ModalWindow.Showing)
		{
			Singleton<ModalWindow>.Instance.m_RHSButton.Press();
		}
	}

	static void Press(string label)
	{
		Button button = SceneView.Capture().FindButton(label);
		Assert.NotNull(button);
		button.Press();
		SceneBuilder.RunFor(0.5f);
	}

	static EScreen Current
	{
		get { return Singleton<ScreenFlowManager>.Instance.m_CurrentScreen; }
	}

	[Fact]
	public void NextMonthEndsTheMonthAndRunsTheMonthEndScreens()
	{
		int month = PlayerData.Month;
		Press("NextMonthTitle");

		// A gym with no coaches is warned once, then the month ends
		Assert.True(TutorialManager.HasWarnedAboutCoaches);
		CloseModals();
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(month + 1, PlayerData.Month);
		Assert.Equal(EScreen.MONTH_END_BULLET_POINTS, Current);

		// fighter summary -> finances -> the month end menu
		Press("Next");
		Assert.Equal(EScreen.END_OF_MONTH, Current);
		Press("Next");
		Assert.Equal(EScreen.MONTH_END_MAIN_SCREEN, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void PickingAFightOfferBooksTheFightAndGoesToTravel()
	{
		PlayerFighterInfo fighter = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(fighter, 20);

		// Signed to a ranked league, as the league contract screen does
		int leagueID = 0;
		foreach (KeyValuePair<int, FightLeague> league in BalanceDatabase.FightLeagues.Leagues)
		{
			if (league.Value.Tier == 1)
			{
				leagueID = league.Key;
			}
		}
		fighter.SetLeague(leagueID, new LeagueContractNegotiation(leagueID, fighter).GetInitialOffer());

		Singleton<ScreenFlowManager>.Instance.ShowFightOffers(fighter);
		SceneBuilder.RunFor(0.5f);

		FightOfferEntry[] entries = SharedScrollListManager.ContentHolder.GetComponentsInChildren<FightOfferEntry>();
		Assert.NotEmpty(entries);
		Assert.False(PlayerData.DoesFighterHaveFightBooked(fighter.Fighter.ID));

		entries[0].GetComponent<Button>().Press();
		SceneBuilder.RunFor(0.5f);

		Assert.Equal(EScreen.FIGHT_TRAVEL, Current);
		Assert.Equal(leagueID, PlayerData.GetBookedFightForFighter(fighter.Fighter.ID).LeagueID);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void InvestmentScreenShowsThePacksAndLeadsToTheLoanScreen()
	{
		m_Main.ShowInvestment();
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(EScreen.INVESTMENT_SCREEN, Current);
		string view = SceneView.Capture().ToString();
		Assert.Contains(LocUtils.GetCostString(AssetsIAP.GetPackAmount(Constants.EIAP.Investment4)), view);

		((InvestmentScreen)Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.INVESTMENT_SCREEN)).ShowLoanScreen();
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(EScreen.LOAN, Current);

		// Taking the loan puts money in the bank and returns to the investment screen, whose Back returns to the hub
		int bank = PlayerData.BankBalance;
		Press("LoanScreenTakeLoanTitle");
		Assert.True(PlayerData.BankBalance > bank);
		Assert.Equal(EScreen.INVESTMENT_SCREEN, Current);
		Press("Back");
		Assert.Equal(EScreen.MAIN, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void OptionsSetTheUnitsAndStartANewGame()
	{
		Press("Options");
		Assert.Equal(EScreen.OPTIONS_SCREEN, Current);
		OptionsScreen options = (OptionsScreen)Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.OPTIONS_SCREEN);

		options.SetMetricMeasurement(true);
		Assert.True(PlayerData.MetricMeasurement);

		options.ShowCredits();
		Assert.Equal(EScreen.CREDITS, Current);
		Press("Back");
		Assert.Equal(EScreen.OPTIONS_SCREEN, Current);

		options.NewGame();
		Singleton<ModalWindow>.Instance.m_RHSButton.Press();
		SceneBuilder.RunFor(0.5f);
		Assert.False(PlayerData.HasExistingGame());
		Assert.True(m_Start.gameObject.activeSelf);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}
}
