using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Recruiting, contracts, booking and fight night, each job driven from the hub through the game's own screens and handlers.
public class RecruitingAndFightNightTests
{
	readonly MainScreen m_Main;

	// Messages are answered with two frames run after each
	const float TwoFrames = 2 * SceneBuilder.FrameStep;

	public RecruitingAndFightNightTests()
	{
		Begin("RecruitingAndFightNightTests", 8);

		// A gym past the tutorial
		BuildGymScene(false);
		m_Main = OpenGym();
		// Clears whatever opening the gym raised, so tests start on a bare hub.
		CloseModals(TwoFrames);
	}

	static bool Has(string label)
	{
		// Reads a fresh capture, so call it only after frames have run.
		return SceneView.Capture().FindButton(label) != null;
	}

	// The footer's button, not a pop-up's of the same label
	static void PressFooter(string label)
	{
		// Modals and the tweet window are closed first, or they could hide the footer. Only
		// visible buttons with the label count.
		CloseModals(TwoFrames);
		Singleton<TweetWindow>.Instance.HideModal();
		foreach (Button button in Object.FindObjectOfType<FooterButtonsControl>().GetComponentsInChildren<Button>())
		{
			if (SceneView.IsVisible(button.gameObject) && SceneView.HasLabel(button, label))
			{
				button.Press();
				SceneBuilder.RunFor(0.5f);
				return;
			}
		}
		// The capture is added to the failure so the screen at that moment can be seen.
		Assert.Fail(label + " not in the footer\n" + SceneView.Capture());
	}

	static void PressEntry<T>(int index) where T : Component
	{
		T[] entries = SharedScrollListManager.ContentHolder.GetComponentsInChildren<T>();
		// The index must be inside the list, or the test fails here and not on an index error.
		Assert.True(entries.Length > index);
		entries[index].GetComponent<Button>().Press();
		SceneBuilder.RunFor(0.5f);
	}

	// Recruits the first prospect and signs him to a ranked league, as the salary and league screens do.
	static PlayerFighterInfo SignedFighter()
	{
		// Tests that recruit twice depend on Prospects[0] being another prospect after each
		// recruit.
		PlayerFighterInfo fighter = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(fighter, 20);
		int leagueID = 0;
		// Takes the last tier 1 league in the dictionary's order. If no league is tier 1, the ID
		// stays 0.
		foreach (KeyValuePair<int, FightLeague> league in BalanceDatabase.FightLeagues.Leagues)
		{
			if (league.Value.Tier == 1)
			{
				leagueID = league.Key;
			}
		}
		// The initial offer signs him directly, without the league screens.
		fighter.SetLeague(leagueID, new LeagueContractNegotiation(leagueID, fighter).GetInitialOffer());
		return fighter;
	}

	// Fight offers -> the first offer -> travel -> Confirm: the fight is booked and the hub shows.
	static BoutAgreement BookFight(PlayerFighterInfo fighter)
	{
		Flow.ShowFightOffers(fighter);
		SceneBuilder.RunFor(0.5f);
		PressEntry<FightOfferEntry>(0);
		Assert.Equal(EScreen.FIGHT_TRAVEL, Current);
		Press("TravelScreenConfirmButton");
		CloseModals(TwoFrames);
		// Read after Confirm, so it is the fight that Confirm booked.
		return PlayerData.GetBookedFightForFighter(fighter.Fighter.ID);
	}

	// Months pass until the booked fight's month.
	static void ToFightMonth()
	{
		// Needs a booked fight, or months pass forever.
		while (!PlayerData.HasFightThisMonth())
		{
			PlayerData.EndOfMonth();
		}
		// The hub is shown again and the month's pop-ups are cleared, so Take Fight can be used.
		Flow.ShowScreen(EScreen.MAIN);
		SceneBuilder.RunFor(0.5f);
		CloseModals(TwoFrames);
		Singleton<TweetWindow>.Instance.HideModal();
	}

	// Plays the rounds at the fastest speed, answering events and the round feedback, until the result shows.
	// Between rounds 'betweenRounds' may act; it returns true when it has started the next round itself.
	static void PlayRounds(RoundScreen round, System.Func<bool> betweenRounds)
	{
		round.m_PlaySpeedTabs.SelectButton(2);
		// At most 400 passes of two seconds (800 seconds), so a fight with no result ends the loop
		// instead of hanging. The asserts after it catch that case.
		for (int i = 0; i < 400 && !round.m_ResultModal.gameObject.activeSelf; ++i)
		{
			SceneBuilder.RunFor(2f);
			// The event comes first because it stays open over the other buttons. 'betweenRounds'
			// is only called when Next Round shows.
			if (round.m_EventModal.gameObject.activeSelf)
			{
				round.m_EventModal.m_Buttons[0].m_Button.Press();
			}
			else if (Has("Confirm"))
			{
				Press("Confirm");
			}
			else if (Has("RoundScreenNextRound") && (betweenRounds == null || !betweenRounds()))
			{
				Press("RoundScreenNextRound");
			}
			else if (Has("RoundScreenEndFightSeparator"))
			{
				Press("RoundScreenEndFightSeparator");
			}
		}
	}

	[Fact]
	public void TakeFightPlaysTheRoundsToAResult()
	{
		PlayerFighterInfo fighter = SignedFighter();
		BoutAgreement bout = BookFight(fighter);
		ToFightMonth();

		// Take Fight (the hub's footer shows a month's dilemma before it): the poster, then the tale of the tape with both fighters' stats
		m_Main.TakeFight();
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(EScreen.EVENT_POSTER, Current);
		string opponent = bout.GetOpponentName();
		// Only the last word of the name is searched. For a name with no space, -1 + 1 = 0 keeps
		// the whole name.
		Assert.Contains(opponent.Substring(opponent.LastIndexOf(' ') + 1), SceneView.Capture().ToString());
		Press("Next");
		Assert.Equal(EScreen.FIGHT_TALE_OF_THE_TAPE, Current);
		TaleOfTheTapeScreen tape = Screen<TaleOfTheTapeScreen>(EScreen.FIGHT_TALE_OF_THE_TAPE);
		// The first stat row's offence value is his striking offence as the UI text shows it.
		Assert.Equal(fighter.Fighter.GetStatForUI(EFighterStats.StrikingOffensive).ToString(), tape.m_DoubleStatBars[0].m_Bar.m_OffensePF.m_ValuePF.text);

		// The game plan: high intensity, on the ground, a first technique
		Press("GamePlanScreenButton");
		GamePlanScreen plan = Screen<GamePlanScreen>(EScreen.FIGHT_GAME_PLAN);
		plan.m_Buttons.m_ButtonColourComponents[2].GetComponent<Button>().Press();
		plan.m_FightLocationButtons.m_ButtonColourComponents[2].GetComponent<Button>().Press();
		plan.m_PreferredTechniqueButtons.m_ButtonColourComponents[0].GetComponent<Button>().Press();
		PressEntry<GamePlanListEntry>(0);
		Assert.Equal(I2.Loc.LocUtils.GetTranslationWithDefault("GamePlanIntensityHigh"), plan.m_CurrentIntensity.text);
		Assert.NotEqual(I2.Loc.LocUtils.GetTranslationWithDefault("GamePlanNone"), plan.m_CurrentTechniqueOne.text);

		// The rounds: commentary, health and cardio, then the result (the sim seeds itself from the clock: reseeded here)
		ClosePopUps();
		SceneView.Capture().FindButton("FightButtonTitle").Press();
		// Seeded after the press and before any frame runs, so the seed replaces the clock's
		// before rounds are drawn.
		Random.InitState(8);
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(EScreen.FIGHT_IN_ROUND, Current);
		RoundScreen round = Screen<RoundScreen>(EScreen.FIGHT_IN_ROUND);
		Assert.Equal((int)EFightIntensity.High, round.m_IntensityOptions.m_CurrentSelected);
		// The detour to the game plan is taken only once. Later breaks return false so PlayRounds
		// presses Next Round.
		bool changed = false;
		PlayRounds(round, () =>
		{
			// Between rounds the game plan changes the intensity, and Fight returns to the same fight
			if (changed)
			{
				return false;
			}
			changed = true;
			Press("RoundScreenShowGameplanScreen");
			Assert.Equal(EScreen.FIGHT_GAME_PLAN, Current);
			plan.m_Buttons.m_ButtonColourComponents[0].GetComponent<Button>().Press();
			Press("FightButtonTitle");
			Assert.Equal(EScreen.FIGHT_IN_ROUND, Current);
			Assert.Equal((int)EFightIntensity.Low, round.m_IntensityOptions.m_CurrentSelected);
			// Fight returns to the round screen without starting a round, so PlayRounds still
			// presses Next Round.
			return false;
		});
		Assert.True(changed);
		Assert.True(round.m_ResultModal.gameObject.activeSelf);
		Assert.NotEmpty(round.m_CommentatorObjects[0].GetComponent<InRoundLine>().m_Text.text + round.m_CommentatorObjects[1].GetComponent<InRoundLine>().m_Text.text);
		// At least one fighter below a health of 1 shows the rounds did damage.
		Assert.True(round.m_FighterSetup[0].Health < 1f || round.m_FighterSetup[1].Health < 1f);

		// The result leads to the purse screen
		Press("RoundScreenEndFightSeparator");
		Assert.Equal(EScreen.FIGHT_POST_FIGHT, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void ARoundEventLeftUnansweredTakesItsFirstOptionWhenItsSecondsRunOut()
	{
		BookFight(SignedFighter());
		ToFightMonth();
		m_Main.TakeFight();
		SceneBuilder.RunFor(0.5f);
		Press("Next");
		Press("GamePlanScreenButton");
		Press("FightButtonTitle");
		Random.InitState(1);
		RoundScreen round = Screen<RoundScreen>(EScreen.FIGHT_IN_ROUND);
		// Stops as soon as an event opens. At most 400 half-second steps.
		for (int i = 0; i < 400 && !round.m_EventModal.gameObject.activeSelf; ++i)
		{
			SceneBuilder.RunFor(0.5f);
			if (Has("Confirm"))
			{
				Press("Confirm");
			}
			else if (Has("RoundScreenNextRound"))
			{
				Press("RoundScreenNextRound");
			}
		}

		// The balance data's seconds to answer: the event is still open just before they run out, closed just after
		Assert.True(round.m_EventModal.gameObject.activeSelf, SceneView.Capture().ToString());
		// With the default of 10 seconds, it is still open at 9.5 seconds and closed by 10.5.
		SceneBuilder.RunFor(BalanceDatabase.GetMiscBalanceInt(MiscBalanceKeyStrings.SECONDS_TO_SHOW_EVENT_CHOICE, 10) - 0.5f);
		Assert.True(round.m_EventModal.gameObject.activeSelf);
		SceneBuilder.RunFor(1f);
		Assert.False(round.m_EventModal.gameObject.activeSelf);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	// Plays a booked fight from Take Fight to the purse screen with the default game plan.
	static void FightToPurse(RoundScreen round)
	{
		Flow.FindScreenBaseForScreen(EScreen.MAIN).GetComponent<MainScreen>().TakeFight();
		SceneBuilder.RunFor(0.5f);
		Press("Next");
		// A missed weight puts one more screen before the tale of the tape.
		if (Current == EScreen.FIGHT_MISSED_WEIGHT)
		{
			Press("Next");
		}
		Press("GamePlanScreenButton");
		Press("FightButtonTitle");
		// Same seed as the Take Fight test, so the rounds play out the same way.
		Random.InitState(8);
		PlayRounds(round, null);
		Press("RoundScreenEndFightSeparator");
		Assert.Equal(EScreen.FIGHT_POST_FIGHT, Current);
	}

	[Fact]
	public void RecruitingAProspectAddsHimToTheRosterAndShowsLeagueOffers()
	{
		Flow.ShowScreen(EScreen.PROSPECT_LIST);
		SceneBuilder.RunFor(0.5f);
		PlayerFighterInfo prospect = PlayerData.Prospects[0];
		PressEntry<ProspectInfoListEntry>(0);
		Assert.Equal(EScreen.FIGHTER_DETAILS, Current);
		Press("RecruitFighterButtonTitle");
		Assert.Equal(EScreen.FIGHTER_CONTRACTS, Current);

		// An offer at his maximum share is accepted
		Slider share = Screen<FighterSalaryNegotiationScreen>(EScreen.FIGHTER_CONTRACTS).m_Slider;
		share.value = prospect.MaxContractPercentage;
		// Read back from the slider, so the check uses the value the slider actually holds after
		// its limits.
		int offered = (int)share.value;
		Press("ContractScreenOfferButton");
		Assert.Equal(EScreen.LEAGUE_CONTRACT, Current);
		Assert.Contains(prospect, PlayerData.Fighters);
		Assert.DoesNotContain(prospect, PlayerData.Prospects);
		Assert.Equal(offered, prospect.ContractPercentage);
		Assert.NotEmpty(SharedScrollListManager.ContentHolder.GetComponentsInChildren<LeagueContractOfferEntry>());
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void AnOfferOverTheMaximumAndASecondScoutingInAMonthAreRefused()
	{
		PlayerFighterInfo prospect = PlayerData.Prospects[0];
		Flow.ShowFighterNegotiationScreen(prospect, false);
		SceneBuilder.RunFor(0.5f);
		// Goes around the slider to offer one over the maximum. The screen must stay open.
		Screen<FighterSalaryNegotiationScreen>(EScreen.FIGHTER_CONTRACTS).UpdateFromSliderChange(prospect.MaxContractPercentage + 1);
		Press("ContractScreenOfferButton");
		Assert.Equal(EScreen.FIGHTER_CONTRACTS, Current);
		Assert.DoesNotContain(prospect, PlayerData.Fighters);

		// Scouting: pick the second level and pay for it; the scouted prospects show
		Flow.ShowScreen(EScreen.PROSPECT_LIST);
		SceneBuilder.RunFor(0.5f);
		Press("ScoutButton");
		Assert.Equal(EScreen.SCOUTING_SPEND_SCREEN, Current);
		ScoutingSpendScreen spend = Screen<ScoutingSpendScreen>(EScreen.SCOUTING_SPEND_SCREEN);
		spend.m_Buttons.m_ButtonColourComponents[1].GetComponent<Button>().Press();
		// Read after choosing the level and before paying for it.
		int bank = PlayerData.BankBalance;
		Press("ScoutButton");
		Assert.Equal(EScreen.SCOUTING_RESULTS, Current);
		// The cost is that of level index 1, the one pressed.
		Assert.Equal(bank - BalanceDatabase.ScoutingData.ScoutingLevels[1].Cost, PlayerData.BankBalance);
		Assert.Equal(ScoutingResultsScreen.g_ScoutedProspects.Count, SharedScrollListManager.ContentHolder.GetComponentsInChildren<ProspectInfoListEntry>().Length);

		// A second scouting in the same month is refused
		Flow.ShowScreen(EScreen.PROSPECT_LIST);
		SceneBuilder.RunFor(0.5f);
		Press("ScoutButton");
		// A refusal shows a modal and stays on the prospect list.
		Assert.True(ModalWindow.Showing);
		Assert.Equal(EScreen.PROSPECT_LIST, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void AFightersPercentageIsRenegotiatedAndACoachIsHiredOrRefused()
	{
		PlayerFighterInfo fighter = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(fighter, 20);
		Flow.ShowFighterDetailsScreen(fighter);
		SceneBuilder.RunFor(0.5f);
		Screen<FighterDetailsScreen>(EScreen.FIGHTER_DETAILS).NegotiateContract();
		SceneBuilder.RunFor(0.5f);
		Screen<FighterSalaryNegotiationScreen>(EScreen.FIGHTER_CONTRACTS).m_Slider.value = 10;
		Press("ContractScreenOfferButton");
		Assert.Equal(10, fighter.ContractPercentage);
		CloseModals(TwoFrames);
		Assert.Equal(EScreen.FIGHTER_DETAILS, Current);

		// A coach (wage options first, then lengths): the lowest pay over the longest length, offered until his last
		// chance, is refused and the list shows without him
		Flow.ShowScreen(EScreen.AVAILABLE_COACHES_LIST);
		SceneBuilder.RunFor(0.5f);
		// Name kept to check that he is gone from the list once he refuses.
		string refused = SceneView.Label(SharedScrollListManager.ContentHolder.GetComponentInChildren<CoachInfoHiringListEntry>().GetComponent<Button>());
		PressEntry<CoachInfoHiringListEntry>(0);
		PressFooter("RecruitFighterButtonTitle");
		Assert.Equal(EScreen.COACH_CONTRACTS, Current);
		CoachSalaryNegotiationScreen negotiation = Screen<CoachSalaryNegotiationScreen>(EScreen.COACH_CONTRACTS);
		negotiation.m_Options[0].m_ButtonColourComponents[0].GetComponent<Button>().Press();
		negotiation.m_Options[1].m_ButtonColourComponents[2].GetComponent<Button>().Press();
		// Clears any modal first, or the loop below would stop before the first offer.
		CloseModals(TwoFrames);
		// Each offer uses up a chance. The modal that stops the loop is his final refusal. Ten
		// tries bound it.
		for (int i = 0; i < 10 && !ModalWindow.Showing; ++i)
		{
			SceneView.Capture().FindButton("ContractScreenOfferButton").Press();
			SceneBuilder.RunFor(0.5f);
		}
		CloseModals(TwoFrames);
		Assert.Empty(PlayerData.Coaches);
		Assert.Equal(EScreen.AVAILABLE_COACHES_LIST, Current);
		Assert.DoesNotContain(refused, SceneView.Capture().ToString());

		// Another: the top pay over the shortest length is accepted and he joins the gym
		PressEntry<CoachInfoHiringListEntry>(0);
		PressFooter("RecruitFighterButtonTitle");
		negotiation.m_Options[0].m_ButtonColourComponents[2].GetComponent<Button>().Press();
		negotiation.m_Options[1].m_ButtonColourComponents[0].GetComponent<Button>().Press();
		PressFooter("ContractScreenOfferButton");
		Assert.Single(PlayerData.Coaches);
		Assert.Equal(EScreen.MAIN, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void AcceptingALeagueOfferSignsTheFighterAndACounterIsAnswered()
	{
		PlayerFighterInfo fighter = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(fighter, 20);
		Flow.ShowLeagueOffersForFighter(fighter, null);
		SceneBuilder.RunFor(0.5f);
		LeagueContractOfferEntry[] offers = SharedScrollListManager.ContentHolder.GetComponentsInChildren<LeagueContractOfferEntry>();
		Assert.NotEmpty(offers);
		// the tiers read from the next one up (that he can't join yet) down to the local league, the highest offer first
		Assert.Matches("Tier 3 .*Fighters from level 3 .*Tier 4 .*Tier 5 ", View.Replace("\n", " "));
		PressEntry<LeagueContractOfferEntry>(0);
		Assert.Equal(EScreen.LEAGUE_CONTRACT_NEGOTIATION, Current);
		LeagueContractOfferScreen screen = Screen<LeagueContractOfferScreen>(EScreen.LEAGUE_CONTRACT_NEGOTIATION);

		// A counter for the most money is answered: accepted (a Confirm), or the league's counter, or an insult (a tweet)
		screen.ShowCounterOfferOptions();
		SceneBuilder.RunFor(0.5f);
		screen.m_MoneySlider.value = 1f;
		PressFooter("LeagueContractOfferSubmitCounter");
		PressFooter("Confirm");
		// Still on the negotiation screen means the league countered, and its counter is accepted.
		if (Current == EScreen.LEAGUE_CONTRACT_NEGOTIATION)
		{
			PressFooter("Accept");
		}
		Assert.NotEqual(BalanceDatabase.GetLocalLeagueID(), fighter.CurrentLeague);
		Assert.True(fighter.NumLeagueFightsRemaining > 0);
		Assert.Equal(EScreen.FIGHT_OFFERS, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void EachFightersLocalLeagueOfferIsSignedOnItsOwnTerms()
	{
		string local = BalanceDatabase.GetLeagueNameTranslated(BalanceDatabase.GetLocalLeagueID());
		for (int n = 0; n < 2; ++n)
		{
			PlayerFighterInfo fighter = PlayerData.Prospects[0];
			PlayerData.RecruitFighter(fighter, 20);
			Flow.ShowLeagueOffersForFighter(fighter, null);
			SceneBuilder.RunFor(0.5f);
			// Found by the translated local league name, not by position.
			LeagueContractOfferEntry entry = System.Array.Find(SharedScrollListManager.ContentHolder.GetComponentsInChildren<LeagueContractOfferEntry>(), e => e.m_LeagueName.text == local);
			Assert.NotNull(entry);
			string underCard = entry.m_UnderCard.text;
			entry.GetComponent<Button>().Press();
			SceneBuilder.RunFor(0.5f);
			PressFooter("Accept");
			Assert.Equal(BalanceDatabase.GetLocalLeagueID(), fighter.CurrentLeague);
			// The under card fee shown must be this fighter's own fee, checked for two fighters in
			// turn.
			Assert.Equal(underCard, I2.Loc.LocUtils.GetCostString(fighter.GetShowFee(ECardPlacement.UnderCard)));
		}
	}

	[Fact]
	public void BookingAFightSpendsTheTravelMoneyAndDecliningAllReturns()
	{
		PlayerFighterInfo fighter = SignedFighter();
		int bank = PlayerData.BankBalance;
		BoutAgreement bout = BookFight(fighter);
		Assert.Equal(EScreen.MAIN, Current);
		// Booking pays travel, accommodation and coaches at once.
		Assert.Equal(bank - bout.TravelCost - bout.AccomodationCost - bout.CoachesCost, PlayerData.BankBalance);
		Assert.True(bout.TravelCost > 0);
		m_Main.ShowFightBookings();
		SceneBuilder.RunFor(0.5f);
		Assert.Equal(EScreen.UPCOMING_EVENTS, Current);
		Assert.Contains(bout.GetOpponentName(), SceneView.Capture().ToString());

		// Another fighter declines all his offers: nothing is booked
		PlayerFighterInfo second = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(second, 20);
		// Signed to the first fighter's league so he gets offers too.
		second.SetLeague(fighter.CurrentLeague, new LeagueContractNegotiation(fighter.CurrentLeague, second).GetInitialOffer());
		Flow.ShowFightOffers(second);
		SceneBuilder.RunFor(0.5f);
		Press("FightOffersDeclineAll");
		CloseModals(TwoFrames);
		Assert.Null(PlayerData.GetBookedFightForFighter(second.Fighter.ID));
		Assert.Equal(EScreen.MAIN, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void ThePurseIsPaidAndTheRecordsAndFeedbackFollow()
	{
		PlayerFighterInfo fighter = SignedFighter();
		BoutAgreement bout = BookFight(fighter);
		ToFightMonth();
		RoundScreen round = Screen<RoundScreen>(EScreen.FIGHT_IN_ROUND);
		int bank = PlayerData.BankBalance;
		// Total fights before, to check that exactly one is added.
		int fights = fighter.Fighter.Record.Wins + fighter.Fighter.Record.Losses + fighter.Fighter.Record.Draws;
		FightToPurse(round);
		Assert.True(PlayerData.BankBalance > bank);

		// a breakdown after one where the fighter couldn't cover his costs shows only its own line, the gym's loss with it
		PostFightScreen post = Screen<PostFightScreen>(EScreen.FIGHT_POST_FIGHT);
		int travel = bout.TravelCost;
		// Raised so the fighter can't cover his costs, then put back before the next setup and
		// Confirm.
		bout.TravelCost = 1000000;
		post.SetupScreen(bout, true, EFightResult.Knockout, 0, 0f);
		Assert.Contains("can't cover", View);
		Assert.Contains("Gym's loss", View);
		bout.TravelCost = travel;
		post.SetupScreen(bout, true, EFightResult.Knockout, 0, 0f);
		Assert.DoesNotContain("can't cover", View);
		Assert.DoesNotContain("Gym's loss", View);

		PressFooter("Confirm");
		Assert.Equal(EScreen.FIGHT_POST_FIGHT_FEEDBACK, Current);
		Assert.Equal(fights + 1, fighter.Fighter.Record.Wins + fighter.Fighter.Record.Losses + fighter.Fighter.Record.Draws);

		// The feedback's Confirm ends the fight night on an offers screen, the hub or a roll's screen
		Random.InitState(1);
		PressFooter("Confirm");
		Assert.NotEqual(EScreen.FIGHT_POST_FIGHT_FEEDBACK, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void MissedWeightADrugTestAndAnInjuryChangeTheFighterAndTheMoney()
	{
		PlayerFighterInfo fighter = SignedFighter();
		BoutAgreement bout = BookFight(fighter);
		ToFightMonth();

		// Missed weight: shown before the tale of the tape, counted on the fighter
		bout.PlayerFighterMissesWeight = true;
		// Both are set before Take Fight so they apply to this fight night.
		bout.PlayerFighterFailedDrugTest = true;
		m_Main.TakeFight();
		SceneBuilder.RunFor(0.5f);
		Press("Next");
		Assert.Equal(EScreen.FIGHT_MISSED_WEIGHT, Current);
		Assert.Equal(1, fighter.MissedWeight);
		Press("Next");
		Assert.Equal(EScreen.FIGHT_TALE_OF_THE_TAPE, Current);

		// A failed drug test after the fight: keeping the fighter costs gym reputation
		Press("GamePlanScreenButton");
		Press("FightButtonTitle");
		Random.InitState(8);
		PlayRounds(Screen<RoundScreen>(EScreen.FIGHT_IN_ROUND), null);
		Press("RoundScreenEndFightSeparator");
		PressFooter("Confirm");
		// The first Confirm leaves the purse, the second the feedback. Only then is the drug test
		// shown.
		PressFooter("Confirm");
		Assert.Equal(EScreen.FAILED_DRUG_TEST, Current);
		float reputation = PlayerData.GetGymReputation();
		Screen<FailedDrugTestScreen>(EScreen.FAILED_DRUG_TEST).KeepFighter();
		SceneBuilder.RunFor(0.5f);
		Assert.True(PlayerData.GetGymReputation() < reputation);
		Assert.Contains(fighter, PlayerData.Fighters);

		// An injury: the treatment chosen is paid and sets the months out
		Flow.ShowInjuryScreen(bout, EInjuryBand.Medium);
		SceneBuilder.RunFor(0.5f);
		// Read after the injury screen opens and before the treatment is paid.
		int bank = PlayerData.BankBalance;
		PressFooter("Confirm");
		CloseModals(TwoFrames);
		Assert.True(fighter.MonthsOfInjuryRemaining > 0);
		Assert.True(PlayerData.BankBalance < bank);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}
}
