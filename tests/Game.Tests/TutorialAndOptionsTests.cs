using System.IO;
using Host;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Rankings, reputation and events; the tutorial and help; options and credits; screenshot and
// share; the rating window and update notes. Each runs in the player's scene through the game's own screens and handlers.
public class TutorialAndOptionsTests
{
	public TutorialAndOptionsTests()
	{
		// The fixed folder is wiped by Begin for every test, and seed 10 makes each test's random
		// draws the same on every run.
		Begin("TutorialAndOptionsTests", 10);
	}

	// Lets the fight run, answering the round screen's pop-ups with their first button, until the fight is over.
	static void WatchFight()
	{
		Press("(PlaySpeedTabs option 3)");
		// The cap is 100 one-second runs. If the fight is still going after that, the method
		// returns anyway and the test's later asserts fail.
		for (int i = 0; i < 100 && Flow.m_CurrentScreen == EScreen.FIGHT_IN_ROUND; ++i)
		{
			SceneBuilder.RunFor(1f);
			SceneView view = SceneView.Capture();
			// The answer is any footer button but Back, or any button on the round event, recap or
			// fight result windows.
			Button answer = view.m_Buttons.Find(b => (b.GetComponentInParent<FooterButtonsControl>() != null && SceneView.Label(b) != "Back")
				|| b.GetComponentInParent<RoundEventModal>() != null || b.GetComponentInParent<RoundRecapModal>() != null
				|| b.GetComponentInParent<FightResultModal>() != null);
			if (answer != null)
			{
				answer.Press();
			}
			CloseModals();
		}
		Run();
		ClosePopUps();
	}

	// The screens after a fight (money, feedback, injury ...) up to the hub, booking the next fight when one is offered.
	static void AfterFight()
	{
		// At most 10 screens are passed. On fight offers, the first offer is booked and the travel
		// is confirmed.
		for (int i = 0; i < 10 && Flow.m_CurrentScreen != EScreen.MAIN; ++i)
		{
			if (Flow.m_CurrentScreen == EScreen.FIGHT_OFFERS)
			{
				PressListEntry();
				ClosePopUps();
				Press("TravelScreenConfirmButton");
			}
			else
			{
				SceneView view = SceneView.Capture();
				view.m_Buttons.Find(b => b.GetComponentInParent<FooterButtonsControl>() != null && SceneView.Label(b) != "Back").Press();
				Run();
			}
			ClosePopUps();
		}
	}

	// Next Month on the hub, then through the month end screens back to the hub.
	static void EndMonth()
	{
		Press("NextMonthTitle");
		ClosePopUps();
		// This has no cap; it ends only when the month end screens lead back to the hub.
		while (Flow.m_CurrentScreen != EScreen.MAIN)
		{
			Press("Next");
			ClosePopUps();
		}
	}

	// A new gym from the start screen, as the player makes one: name, Next, Yes.
	static void NewGym()
	{
		StartGame();
		Object.FindObjectOfType<PlayerStartScreen>().m_GymNameField.Type("Iron Gym");
		Press("Next");
		Press("Yes");
		// The new save has not seen this version's notes, so their window is put away.
		Singleton<UpdateNotesModal>.Instance.Hide();
	}

	static string Header
	{
		get { return Singleton<TutorialHeader>.Instance.m_Text.text; }
	}

	[Fact]
	public void RankingsByLeagueAndWeightClassAndTheReputations()
	{
		MainScreen main = StartedGym();
		main.ShowRankings();
		Run();
		LeagueRankings rankings = Screen<LeagueRankings>(EScreen.LEAGUE_RANKINGS);
		string first = View;
		Assert.Contains("Champion", first);

		// Another weight class, then another league: other fighters
		rankings.m_WeightClassOptions.m_ButtonColourComponents[2].GetComponent<Button>().Press();
		Run();
		string otherClass = View;
		Assert.NotEqual(first, otherClass);
		rankings.AdvanceLeague();
		Run();
		Assert.NotEqual(otherClass, View);
		Press("Back");

		// The gym's reputation, then one bar per ranked league
		main.ShowReputation();
		Run();
		// Reputation is a fraction shown out of 100 and rounded, so 0.427 shows as "[43 of 100]".
		Assert.Contains("[" + Mathf.RoundToInt(PlayerData.GetGymReputation() * 100f) + " of 100]", View);
		Screen<ReputationScreen>(EScreen.REPUTATION).ShowLeagues();
		Run();
		// One league fewer than the table holds gets a bar, so 5 leagues give 4 sliders.
		int leagues = BalanceDatabase.FightLeagues.Leagues.Count - 1;
		Assert.Equal(leagues, SharedScrollListManager.ContentHolder.GetComponentsInChildren<ReputationSlider>().Length);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void SignedFighterIsListedLastInHisLeaguesRankingsAndLeavingKeepsTheirNumber()
	{
		MainScreen main = StartedGym();
		PlayerFighterInfo fighter = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(fighter, 20);
		int leagueID = BalanceDatabase.FightLeagues.GetRandomLeagueInTier(1);
		fighter.SetLeague(leagueID, new LeagueContractNegotiation(leagueID, fighter).GetInitialOffer());
		int numFighters = BalanceDatabase.FightLeagues.GetLeague(leagueID).NumFighters;

		// The lowest tier's rankings are the first; his weight class's tab
		main.ShowRankings();
		Run();
		LeagueRankings rankings = Screen<LeagueRankings>(EScreen.LEAGUE_RANKINGS);
		int weightClass = 0;
		// This finds the tab index of his weight class. It assumes the class is in
		// PlayerData.WeightClasses.
		while (PlayerData.WeightClasses[weightClass] != fighter.Fighter.WeightClass)
		{
			++weightClass;
		}
		rankings.m_WeightClassOptions.m_ButtonColourComponents[weightClass].GetComponent<Button>().Press();
		Run();
		// He is listed at numFighters - 1, so in a 16-fighter league the row reads "#15 | name |".
		Assert.Contains("#" + (numFighters - 1) + " | " + fighter.Fighter.Name + " |", View);

		// Released, another fighter takes his place
		Press("Back");
		PlayerData.ReleaseFighter(fighter);
		// After he is released, his weight class is back to the league's full number of fighters.
		Assert.Equal(numFighters, PlayerData.GetLeague(leagueID).GetNumberOfFightersInLeague(fighter.Fighter.WeightClass));
	}

	[Fact]
	public void BookedFightsShowInUpcomingEventsAndOtherLeaguesFightAtMonthEnd()
	{
		MainScreen main = StartedGym();
		PlayerFighterInfo fighter = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(fighter, 20);
		Flow.ShowFightOffers(fighter);
		Run();
		PressListEntry();
		// The booking is read while still on the offers screen and checked once the upcoming
		// events show.
		BoutAgreement booked = PlayerData.GetBookedFightForFighter(fighter.Fighter.ID);
		Flow.ShowScreen(EScreen.MAIN);
		Run();

		main.ShowFightBookings();
		Run();
		Assert.Equal(EScreen.UPCOMING_EVENTS, Flow.m_CurrentScreen);
		Assert.NotNull(booked);
		Assert.Contains(fighter.NameFull, View);
		Press("Back");

		// Next month: the month end menu leads to the other leagues' simulated fights
		Press("NextMonthTitle");
		ClosePopUps();
		while (Flow.m_CurrentScreen != EScreen.MONTH_END_MAIN_SCREEN)
		{
			Press("Next");
		}
		Screen<MonthEndMainScreen>(EScreen.MONTH_END_MAIN_SCREEN).ShowSimulatedFights();
		Run();
		Assert.Equal(EScreen.SIMULATED_FIGHTS, Flow.m_CurrentScreen);
		// The simulated fights are listed after moving on to another league.
		Screen<SimulatedFightsScreen>(EScreen.SIMULATED_FIGHTS).AdvanceLeague();
		Run();
		Assert.NotEmpty(Object.FindObjectsOfType<SimulatedFightEntry>());
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void HelpButtonShowsTheScreensHelpAndFirstVisitsShowItOnce()
	{
		MainScreen main = StartedGym();
		main.ShowRankings();
		Run();
		Assert.False(ModalWindow.Showing);
		Press("(HelpButton)");
		Assert.Equal("ScreenHelp/LeagueRankings".GetTranslationWithDefault(), ModalText);
		CloseModals();
		Press("Back");

		// After a tutorial played through, a screen's help pops up on its first visit only
		TutorialManager.IsIgnoringTutorial = false;
		main.ShowObjectives();
		Run();
		Assert.Equal("ScreenHelp/ObjectivesScreen".GetTranslationWithDefault(), ModalText);
		CloseModals();
		Press("Back");
		CloseModals();
		// This is the second visit to objectives, so no help shows.
		main.ShowObjectives();
		Run();
		Assert.False(ModalWindow.Showing);
	}

	[Fact]
	public void OptionsSetMetricUnitsAndEasyModeAndTheCreditsShow()
	{
		MainScreen main = StartedGym();
		Press("Options");
		OptionsScreen options = Screen<OptionsScreen>(EScreen.OPTIONS_SCREEN);
		options.SetMetricMeasurement(true);
		options.SetEasyMode(true);
		options.ShowCredits();
		Run();
		Assert.Contains("Credits/Name1".GetTranslationWithDefault(), View);
		Press("Back");
		Press("Back");

		// Heights and reaches in centimetres on a fighter's details
		Fighter prospect = PlayerData.Prospects[0].Fighter;
		Flow.ShowFighterDetailsScreen(PlayerData.Prospects[0], true);
		Run();
		Assert.Contains("Height " + prospect.HeightMetric + " cm", View);
		Assert.Contains("Reach " + prospect.ReachMetric + " cm", View);

		// Both settings are kept in the save
		PlayerData.Load();
		Assert.True(PlayerData.MetricMeasurement);
		Assert.True(PlayerData.EasyMode);

		// A new game, once asked, clears the save and goes back to the new gym screen
		options.NewGame();
		// The right-hand button confirms the new game question.
		Singleton<ModalWindow>.Instance.m_RHSButton.Press();
		Run();
		Assert.False(PlayerData.HasExistingGame());
		Assert.True(Object.FindObjectOfType<PlayerStartScreen>().gameObject.activeSelf);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void ShareButtonTakesTheScreenshotAndSharesTheText()
	{
		StartedGym();
		Press("(ShareButton)");
		SceneBuilder.RunFor(1f);
		Assert.Contains("#mmamanager", AUP.SharePlugin.LastMessage);
		Assert.True(File.Exists(AUP.SharePlugin.LastImagePath));
		Assert.StartsWith(Application.persistentDataPath, AUP.SharePlugin.LastImagePath);

		// During the tutorial there is no share button
		TutorialManager.Stage = TutorialStage.HireCoach_Main;
		Flow.ShowScreen(EScreen.OBJECTIVES);
		Run();
		Assert.Null(SceneView.Capture().FindButton("(ShareButton)"));
	}

	[Fact]
	public void RatingWindowShowsOnTheHubAfterAWinAndRemembersTheAnswer()
	{
		// The month the window may show from, kept in the preferences: the game's first month
		PlayerPrefs.SetInt("MonthCanShowRatings", 1 + 2015 * 12);
		StartedGym();
		RatingModal rating = Singleton<RatingModal>.Instance;

		// No win: no window
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		Assert.False(rating.m_Canvas.enabled);

		// After a win the hub asks; "Later" puts it off for m_MonthsBetwenShowing months
		RatingModal.SetCanShowNextMainScreen();
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		Assert.True(rating.m_Canvas.enabled);
		Press("Later");
		Assert.False(rating.m_Canvas.enabled);
		// For month 3 of 2015 and a gap of 2 months, this is 3 + 24180 + 2 = 24185.
		Assert.Equal(PlayerData.Month + PlayerData.Year * 12 + rating.m_MonthsBetwenShowing, RatingModal.GetNextMonth());
		RatingModal.SetCanShowNextMainScreen();
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		// Another win before that month still leaves the window shut.
		Assert.False(rating.m_Canvas.enabled);
	}

	[Fact]
	public void UpdateNotesShowWhenTheSavedVersionIsOlder()
	{
		// Game data that has not seen this version's notes
		StartedGym(false);
		Assert.True(PlayerData.NeedsToShowUpdateNotes);
		Assert.True(Singleton<UpdateNotesModal>.Instance.Visible);
		Assert.Contains("UpdateNotesText".GetTranslationWithDefault(), View);
		Press("Confirm");
		Assert.False(Singleton<UpdateNotesModal>.Instance.Visible);
		// After the reload, the answer given by Confirm is still there, because it was saved.
		PlayerData.Load();
		Assert.False(PlayerData.NeedsToShowUpdateNotes);
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		Assert.False(Singleton<UpdateNotesModal>.Instance.Visible);
	}

	[Fact]
	public void TutorialLeadsFromTheFirstRecruitToFinished()
	{
		NewGym();
		Assert.Equal(TutorialStage.Start, TutorialManager.Stage);
		Assert.Equal("Tutorial/Intro".GetTranslationWithDefault(), ModalText);
		CloseModals();
		Assert.Equal("Tutorial/Header_Start".GetTranslationWithDefault(), Header);

		// First recruit
		Press("(EmptySlot)");
		Assert.Equal(TutorialStage.Recruit_Screen, TutorialManager.Stage);
		CloseModals();
		PressListEntry();
		CloseModals();
		Press("RecruitFighterButtonTitle");
		CloseModals();
		Object.FindObjectOfType<FighterSalaryNegotiationScreen>().m_Slider.value = 1;	// the lowest share, which every prospect accepts
		Press("ContractScreenOfferButton");
		ClosePopUps();
		PressListEntry();
		ClosePopUps();
		Press("Accept");
		ClosePopUps();
		Assert.Equal(TutorialStage.Travel, TutorialManager.Stage);
		PressListEntry();
		ClosePopUps();
		Press("TravelScreenConfirmButton");
		ClosePopUps();

		// First fight: months end until fight night
		Assert.Equal(TutorialStage.FirstFight_EndMonth, TutorialManager.Stage);
		// Months are ended one at a time, with no cap, until the booked fight falls in the current
		// month.
		while (!PlayerData.HasFightThisMonth())
		{
			EndMonth();
		}
		Assert.Equal(TutorialStage.FirstFight_Fight, TutorialManager.Stage);
		Press("MainScreenTakeFightTitle");
		ClosePopUps();
		Press("Next");
		ClosePopUps();
		Assert.Equal(EScreen.FIGHT_TALE_OF_THE_TAPE, Flow.m_CurrentScreen);
		Press("GamePlanScreenButton");
		ClosePopUps();
		Assert.Equal(TutorialStage.GamePlan, TutorialManager.Stage);
		Press("FightButtonTitle");
		// The fight draws random numbers from here on.
		UnityEngine.Random.InitState(10);	// the fight seeds itself from the clock: reseeded so what follows is the same each run
		ClosePopUps();
		WatchFight();
		Assert.Equal(TutorialStage.HireCoach_Main, TutorialManager.Stage);
		AfterFight();

		// First coach
		Assert.Equal(EScreen.MAIN, Flow.m_CurrentScreen);
		// Both the fighter and coach rows have "(EmptySlot)" buttons, so this picks the one in the
		// coaches list.
		SceneView.Capture().m_Buttons.Find(b => SceneView.Label(b) == "(EmptySlot)" && b.GetComponentInParent<CoachesHorizontalList>() != null).Press();
		Run();
		ClosePopUps();
		Assert.Equal(TutorialStage.CoachList, TutorialManager.Stage);
		PressListEntry();
		ClosePopUps();
		Press("RecruitFighterButtonTitle");
		ClosePopUps();
		CoachSalaryNegotiationScreen salary = Screen<CoachSalaryNegotiationScreen>(EScreen.COACH_CONTRACTS);
		// The third button of the first option group.
		salary.m_Options[0].m_ButtonColourComponents[2].GetComponent<Button>().Press();
		Press("ContractScreenOfferButton");
		ClosePopUps();
		Assert.Equal(TutorialStage.HireCoach_AdvanceMonth, TutorialManager.Stage);
		EndMonth();

		// The hub's messages: cross-training, then room for more fighters
		Assert.Equal(TutorialStage.CoachSpecials_Details, TutorialManager.Stage);
		Press("(CrossTraining)");
		ClosePopUps();
		Press("Back");
		ClosePopUps();
		Assert.Equal(TutorialStage.Complete, TutorialManager.Stage);
		Press("(EmptySlot)");
		ClosePopUps();
		Press("Back");
		ClosePopUps();

		// Second fighter, found by scouts
		Assert.Equal(TutorialStage.RecruitSecondFighter_Main, TutorialManager.Stage);
		Press("(EmptySlot)");
		ClosePopUps();
		Press("ScoutButton");
		ClosePopUps();
		Press("ScoutButton");
		ClosePopUps();
		Assert.Equal(TutorialStage.RecruitSecondFighter_Results, TutorialManager.Stage);
		PressListEntry();
		ClosePopUps();
		Press("RecruitFighterButtonTitle");
		ClosePopUps();
		Object.FindObjectOfType<FighterSalaryNegotiationScreen>().m_Slider.value = 1;	// the lowest share, which every prospect accepts
		Press("ContractScreenOfferButton");
		ClosePopUps();
		Assert.Equal(TutorialStage.RecruitSecondFighter_LeagueOffersScreen, TutorialManager.Stage);
		PressListEntry();
		ClosePopUps();
		Press("Accept");
		ClosePopUps();
		Assert.Equal(TutorialStage.RecruitSecondFighter_Travel, TutorialManager.Stage);
		PressListEntry();
		ClosePopUps();
		Press("TravelScreenConfirmButton");
		ClosePopUps();

		// A sponsor for the first fighter
		Assert.Equal(TutorialStage.SponsorFighter_Main, TutorialManager.Stage);
		// This presses the hub's first fighter entry by its own label.
		Press(SceneView.Label(Flow.FindScreenBaseForScreen(EScreen.MAIN).GetComponentInChildren<SmallFighterListEntry>().GetComponent<Button>()));
		ClosePopUps();
		Assert.Equal(TutorialStage.SponsorFighter_Fighter, TutorialManager.Stage);
		Press("FighterDetailsFindSponsor");
		ClosePopUps();
		PressListEntry();
		ClosePopUps();
		Assert.Equal(TutorialStage.SponsorFighter_ReturnToMain, TutorialManager.Stage);
		// A non-zero sponsor ID means the sponsor was taken on.
		Assert.NotEqual(0, PlayerData.Fighters[0].GetSponsorID());
		Press("Back");
		ClosePopUps();

		// The tutorial is over and the game saved
		Assert.Equal(TutorialStage.FINISHED, TutorialManager.Stage);
		Assert.Equal(EScreen.MAIN, Flow.m_CurrentScreen);
		Assert.True(PlayerData.HasExistingGame());
		Assert.True(TutorialManager.HasPlayedTutorialBefore());
		Assert.False(SceneView.IsVisible(Singleton<TutorialHeader>.Instance.m_Holder));
		Assert.Empty(EngineLoop.LoggedExceptions);
	}
}
