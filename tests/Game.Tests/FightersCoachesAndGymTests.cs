/*
 * Each test drives the game from a fresh gym. The constructor starts the player's scene and
 * reaches the hub. The test then moves between screens with the TestScene helpers: Press by label
 * or button, Run to advance, and Current, View and ModalText to read what is shown. Afterwards it
 * checks PlayerData, the balance tables and EngineLoop.LoggedExceptions. Recruit gives a test a
 * signed fighter, and IncomeThisMonth a baseline for money. The tests share static game state such
 * as PlayerData, and the assembly turns test parallelization off.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Managing fighters, coaches, cross-training, the gym, sponsors and the gym's
// weight classes, each from the hub through the game's own screens and handlers in the player's scene.
public class FightersCoachesAndGymTests
{
	/// <summary>
	/// The hub screen that StartedGym returns; tests open the gym and coaches from it and search
	/// its fighter and coach lists for tiles.
	/// </summary>
	readonly MainScreen m_Main;

	/// <summary>
	/// xUnit creates a new instance of the class for each test, so this setup runs before every
	/// test.
	/// </summary>
	public FightersCoachesAndGymTests()
	{
		// A gym started without the tutorial, on the hub with its pop-ups closed
		Begin("FightersCoachesAndGymTests", 9);
		m_Main = StartedGym();
		ClosePopUps();
	}

	// A prospect recruited and signed to the first professional league, as the recruitment and league screens leave one.
	static PlayerFighterInfo Recruit()
	{
		// Always takes the head of the prospect list. Tests that call Recruit twice expect two
		// different fighters, so recruiting has to take that prospect out of the list.
		PlayerFighterInfo fighter = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(fighter, 20);
		// The lowest-tier league other than the local one: the local ID is filtered out, the rest
		// are ordered by Tier, and the first key is taken. Ties keep dictionary order because
		// OrderBy is stable, and First throws if the local league is the only one.
		int leagueID = BalanceDatabase.FightLeagues.Leagues.Where(l => l.Key != BalanceDatabase.GetLocalLeagueID()).OrderBy(l => l.Value.Tier).First().Key;
		// The fighter takes the league's opening offer at once, with no negotiation screen.
		fighter.SetLeague(leagueID, new LeagueContractNegotiation(leagueID, fighter).GetInitialOffer());
		ClosePopUps();
		return fighter;
	}

	static int IncomeThisMonth
	{
		// Sums m_Cost over the month's income entries, so it moves whenever anything books income;
		// the upgrade test subtracts a before value from an after value to allow for that.
		get { return PlayerData.MonthlyIncome.Sum(i => i.m_Cost); }
	}

	// Managing fighters ----------------------------------------------------------------------------------------------

	[Fact]
	public void FighterDetailsTabsNicknameHistoryAndRelease()
	{
		PlayerFighterInfo fighter = Recruit();
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		// Taps the first fighter tile on the hub. With no fighter listed, GetComponentInChildren
		// gives null and the chained GetComponent throws.
		Press(m_Main.m_FightersList.m_ContentHolder.GetComponentInChildren<SmallFighterListEntry>().GetComponent<Button>());
		Assert.Equal(EScreen.FIGHTER_DETAILS, Current);
		FighterDetailsScreen details = Screen<FighterDetailsScreen>(EScreen.FIGHTER_DETAILS);

		// the stats tab, then the career goal
		Press("(Tabs option 2)");
		// On tab 2 the stats panel is shown and the general info is hidden.
		Assert.True(details.m_StatsObject.activeSelf);
		Assert.False(details.m_GeneralInfo.activeSelf);
		Press("(Tabs option 3)");
		Assert.True(details.m_GoalObject.activeSelf);
		// View is the text on screen, so this checks that the goal is actually drawn, not just
		// stored.
		Assert.Contains(fighter.CareerGoal.GetText(), View);

		// a typed nickname, then a random one from the name lists
		Press("FighterDetailsChangeNickname");
		Assert.Equal(EScreen.CHANGE_NICKNAME, Current);
		ChangeFighterNicknameScreen nickname = Screen<ChangeFighterNicknameScreen>(EScreen.CHANGE_NICKNAME);
		nickname.m_Input.Type("The Hammer");
		Press("FighterDetailsApplyNickname");
		Assert.Equal(EScreen.FIGHTER_DETAILS, Current);
		// The applied nickname appears inside double quotes on the details screen.
		Assert.Contains("\"The Hammer\"", View);
		Press("FighterDetailsChangeNickname");
		// The random nickname comes from calling the screen method directly and is read back from
		// the input before Apply.
		nickname.RandomizeNickname();
		string random = nickname.m_Input.text;
		Assert.NotEqual("The Hammer", random);
		Press("FighterDetailsApplyNickname");
		// Apply copies the input's text into fighter.Nickname.
		Assert.Equal(random, fighter.Nickname);

		// the fight history and back
		details.ShowFighterHistory();
		Run();
		Assert.Equal(EScreen.FIGHTER_HISTORY, Current);
		// Back returns to the details screen that opened the history.
		Press("Back");
		Assert.Equal(EScreen.FIGHTER_DETAILS, Current);

		// release after the query
		details.ReleaseFighterQuery();
		// ReleaseFighterQuery only opens the Yes/No modal; nothing is released until Yes.
		Press("Yes");
		Assert.Equal(EScreen.MAIN, Current);
		Assert.Empty(PlayerData.Fighters);
		// The hub's list is rebuilt on return, so no fighter tile remains.
		Assert.Null(m_Main.m_FightersList.m_ContentHolder.GetComponentInChildren<SmallFighterListEntry>());
		// The game's loop logged no exception during any step above.
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	/// <summary>
	/// An injured fighter's release lowers gym reputation and the other fighter's happiness. A
	/// healthy fighter's release leaves reputation as it was, and No on the query keeps the
	/// fighter.
	/// </summary>
	[Fact]
	public void ReleasingAnInjuredFighterCostsReputationAndTheOthersHappiness()
	{
		PlayerFighterInfo injured = Recruit();
		PlayerFighterInfo other = Recruit();
		// Months of injury left are what make this release count as releasing an injured fighter.
		injured.MonthsOfInjuryRemaining = 3;
		float reputation = PlayerData.GetGymReputation();
		float happiness = other.Happiness;
		// The screen object is fetched before it is shown, and the same reference serves for both
		// fighters below.
		FighterDetailsScreen details = Screen<FighterDetailsScreen>(EScreen.FIGHTER_DETAILS);

		Flow.ShowFighterDetailsScreen(injured);
		Run();
		details.ReleaseFighterQuery();
		Press("Yes");
		Assert.True(PlayerData.GetGymReputation() < reputation);
		Assert.True(other.Happiness < happiness);
		// Only the other fighter remains, compared by reference as a one-element sequence.
		Assert.Equal(new[] { other }, PlayerData.Fighters);

		// a healthy fighter leaves without a penalty; "No" keeps him
		reputation = PlayerData.GetGymReputation();
		Flow.ShowFighterDetailsScreen(other);
		Run();
		details.ReleaseFighterQuery();
		Press("No");
		Assert.Single(PlayerData.Fighters);
		details.ReleaseFighterQuery();
		Press("Yes");
		Assert.Empty(PlayerData.Fighters);
		// Reputation is compared exactly, so any penalty at all for a healthy release fails here.
		Assert.Equal(reputation, PlayerData.GetGymReputation());
	}

	[Fact]
	public void SkillsShowTheBadgesOrSayThereAreNone()
	{
		PlayerFighterInfo fighter = Recruit();
		// Badges are cleared so the no-badge message shows whatever the generated fighter started
		// with.
		fighter.Fighter.Badges.Clear();
		Flow.ShowFighterDetailsScreen(fighter);
		Run();
		FighterDetailsScreen details = Screen<FighterDetailsScreen>(EScreen.FIGHTER_DETAILS);

		details.ShowSkills();
		Run();
		Assert.True(ModalWindow.Showing);
		// The expected message is the term with the fighter's full name as its one parameter.
		Assert.Equal(LocUtils.GetTermTranslationWithParameters("NoBadgesMessage", new List<string>() { fighter.NameFull }), ModalText);
		// With no badges, the modal shows over the details screen instead of opening the skills
		// list.
		Assert.Equal(EScreen.FIGHTER_DETAILS, Current);
		ClosePopUps();

		// One badge, added by its hash, is enough to open the skills list.
		fighter.Fighter.AddBadge(NamedStrings.GetHashCode("FB_JAB_MASTER"));
		details.ShowSkills();
		Run();
		Assert.Equal(EScreen.SKILLS_LIST, Current);
		Assert.Contains("Badges/JabMaster".GetTranslationWithDefault(), View);
	}

	// Coaches --------------------------------------------------------------------------------------------------------

	[Fact]
	public void HireACoachThroughTheSalaryScreen()
	{
		// Costs before hiring, so the check below can see that the new coach adds exactly his own
		// cost.
		int costs = PlayerData.MonthlyCosts;
		// The first coach-list button labelled (EmptySlot); First throws if no slot is empty.
		Press(m_Main.m_CoachesList.m_ContentHolder.GetComponentsInChildren<Button>().First(b => SceneView.Label(b) == "(EmptySlot)"));
		Assert.Equal(EScreen.AVAILABLE_COACHES_LIST, Current);

		// a refresh brings a new list
		string list = View;
		Press("CoachHiringRefresh");
		// The refreshed list must read differently from the old one.
		Assert.NotEqual(list, View);

		PressListEntry();
		Assert.Equal(EScreen.COACH_DETAILS, Current);
		Press("RecruitFighterButtonTitle");
		Assert.Equal(EScreen.COACH_CONTRACTS, Current);

		// the highest wage for the shortest contract
		CoachSalaryNegotiationScreen salary = Screen<CoachSalaryNegotiationScreen>(EScreen.COACH_CONTRACTS);
		Press(Option(salary.m_Options[0], 2));
		Press(Option(salary.m_Options[1], 0));
		Press("ContractScreenOfferButton");

		Assert.Equal(EScreen.MAIN, Current);
		Coach coach = Assert.Single(PlayerData.Coaches);
		// A successful offer returns to the hub and adds the coach's MonthlyCost to the monthly
		// costs once.
		Assert.Equal(costs + coach.MonthlyCost, PlayerData.MonthlyCosts);
		Assert.NotNull(m_Main.m_CoachesList.m_ContentHolder.GetComponentInChildren<SmallCoachListEntry>());
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void FullCoachSlotsRefuseTheHireAndReleaseFreesTheSlot()
	{
		// Read before the direct hire, so releasing later must bring the costs back to this value.
		int costs = PlayerData.MonthlyCosts;
		Coach hired = CoachGeneration.GenerateCoach(0, 1, 0);
		// After this one hire, the starting gym's coach slots count as full, as the refusal below
		// shows.
		PlayerData.RecruitCoach(hired, 6, 1000);

		m_Main.ShowCoaches();
		Run();
		Screen<CoachesScreen>(EScreen.COACHES_LIST).ShowHiringScreen();
		Run();
		PressListEntry();
		Press("RecruitFighterButtonTitle");
		Assert.True(ModalWindow.Showing);
		Assert.Equal("FullCoachesMessage".GetTranslationWithDefault(), ModalText);
		// The refusal is a modal over the coach details screen, and no second coach is added.
		Assert.Equal(EScreen.COACH_DETAILS, Current);
		Assert.Single(PlayerData.Coaches);
		ClosePopUps();

		// the coach's tile on the hub, then release after the query
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		// The hub's coach tile opens the same details screen, this time with the release option.
		Press(m_Main.m_CoachesList.m_ContentHolder.GetComponentInChildren<SmallCoachListEntry>().GetComponent<Button>());
		Assert.Equal(EScreen.COACH_DETAILS, Current);
		Screen<CoachDetailsScreen>(EScreen.COACH_DETAILS).ReleaseCoachQuery();
		Press("Yes");
		Assert.Equal(EScreen.MAIN, Current);
		Assert.Empty(PlayerData.Coaches);
		// Release removes the coach's monthly cost, back to the value before the direct hire.
		Assert.Equal(costs, PlayerData.MonthlyCosts);
	}

	// Cross-training -------------------------------------------------------------------------------------------------

	[Fact]
	public void CrossTrainingInAnEmptySlotCostsItsRateForEachFighter()
	{
		Recruit();
		// Two fighters, so the chosen rate is charged twice.
		Recruit();
		int costs = PlayerData.MonthlyCosts;
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		Press("(CrossTraining)");
		Assert.Equal(EScreen.CROSS_TRAINING_SLOTS, Current);
		PressListEntry();
		Assert.Equal(EScreen.CROSS_TRAINING_SELECTION, Current);
		PressListEntry();
		Assert.Equal(EScreen.CROSS_TRAINING_OPTIONS, Current);

		// The third cost option, so the expected charge uses gym.Costs[2].
		Press(Option(Screen<CrossTrainingOptionsScreen>(EScreen.CROSS_TRAINING_OPTIONS).m_TripleOptionsContainer, 2));
		Press("Confirm");

		Assert.Equal(EScreen.CROSS_TRAINING_SLOTS, Current);
		CrossTrainingSelection selection = Assert.Single(PlayerData.CurrentCrossTrainingOptions);
		// CostSelection keeps the index of the chosen option.
		Assert.Equal(2, selection.CostSelection);
		CrossTraining gym = BalanceDatabase.CrossTrainingGyms.GetCrossTrainingGym(selection.GymID);
		Assert.Equal(2, PlayerData.CountActiveFighters());
		// Costs rise by the rate times the active fighters: with rate R and two fighters, by 2R.
		Assert.Equal(costs + 2 * gym.Costs[2], PlayerData.MonthlyCosts);
		// The slot list now shows the chosen gym's translated name.
		Assert.Contains(LocUtils.GetTranslationWithDefault(gym.GymNameTag), View);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void ChangingOrRemovingACrossTrainingGymChangesTheCost()
	{
		// One active fighter, so each change below moves costs by a single rate.
		Recruit();
		int costs = PlayerData.MonthlyCosts;
		int gymID = BalanceDatabase.CrossTrainingGyms.Gyms.Keys.First();
		CrossTraining gym = BalanceDatabase.CrossTrainingGyms.GetCrossTrainingGym(gymID);
		// The selection goes straight into PlayerData, and MonthlyCosts reflects it at once with
		// no screen involved.
		PlayerData.CurrentCrossTrainingOptions.Add(new CrossTrainingSelection(gymID, 0));
		Assert.Equal(costs + gym.Costs[0], PlayerData.MonthlyCosts);

		// the filled slot opens its options; Back keeps the new rate
		Flow.ShowScreen(EScreen.CROSS_TRAINING_SLOTS);
		Run();
		PressListEntry();
		CrossTrainingOptionsScreen options = Screen<CrossTrainingOptionsScreen>(EScreen.CROSS_TRAINING_OPTIONS);
		Press(Option(options.m_TripleOptionsContainer, 1));
		Press("Back");
		Assert.Equal(EScreen.CROSS_TRAINING_SLOTS, Current);
		// Option 1 chosen and left by Back is kept, so the charge moves from Costs[0] to Costs[1].
		Assert.Equal(costs + gym.Costs[1], PlayerData.MonthlyCosts);

		PressListEntry();
		options.RemoveSelectionAndReturn();
		Run();
		Assert.Empty(PlayerData.CurrentCrossTrainingOptions);
		// Removing the selection clears the list and drops its whole cost.
		Assert.Equal(costs, PlayerData.MonthlyCosts);
	}

	// The gym --------------------------------------------------------------------------------------------------------

	[Fact]
	public void UpgradeTheGymAndSeeTheTeamHistory()
	{
		m_Main.ShowGym();
		Run();
		Assert.Equal(EScreen.GYM, Current);
		// The level 0 row holds the cost of upgrading to level 1.
		GymLevel level = BalanceDatabase.GymLevels.GetGymLevel(0);
		int bank = PlayerData.BankBalance;
		// Income so far this month, so income booked during the upgrade can be told apart from the
		// upgrade's cost.
		int income = IncomeThisMonth;

		Screen<GymScreen>(EScreen.GYM).ShowUpgradeScreen();
		Run();
		Press("GymScreenUpgradeButton");
		Press("Yes");

		Assert.Equal(EScreen.GYM, Current);
		Assert.Equal(1, PlayerData.GymLevel);
		Assert.Equal(bank - level.UpgradeCost + (IncomeThisMonth - income), PlayerData.BankBalance);
		// The gym's monthly cost switches to the level 1 row's.
		Assert.Equal(BalanceDatabase.GymLevels.GetGymLevel(1).MonthlyCost, PlayerData.MonthlyGymCost);

		Press("TeamHistoryTitle");
		Assert.Equal(EScreen.TEAM_HISTORY, Current);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void GymUpgradeIsRefusedWhileLockedOrShortOfMoney()
	{
		m_Main.ShowGym();
		Run();
		Screen<GymScreen>(EScreen.GYM).ShowUpgradeScreen();
		Run();

		// locked by the tutorial
		TutorialManager.IsIgnoringTutorial = false;
		// With the tutorial followed and upgrades locked, the button shows a message instead of
		// upgrading.
		TutorialManager.GymUpgradesUnlocked = false;
		Press("GymScreenUpgradeButton");
		Assert.Equal("Tutorial/CantUpgradeGymYetMsg".GetTranslationWithDefault(), ModalText);
		ClosePopUps();

		// the hub's first message after the tutorial (and the screens' help) unlocks them
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		ClosePopUps();
		m_Main.ShowGym();
		Run();
		ClosePopUps();
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		// After the hub, the gym and the hub again, the hub's first message reports the unlock and
		// sets GymUpgradesUnlocked.
		Assert.Equal("Tutorial/GymUpgradeUnlocked".GetTranslationWithDefault(), ModalText);
		Assert.True(TutorialManager.GymUpgradesUnlocked);
		ClosePopUps();
		m_Main.ShowGym();
		Run();
		Screen<GymScreen>(EScreen.GYM).ShowUpgradeScreen();
		Run();
		ClosePopUps();

		// short of money: the investment offer
		PlayerData.Spend(EOutgoingsReason.GymUpgradeCost, PlayerData.BankBalance - 100);
		// With 100 left, the message names the shortfall, the upgrade cost minus 100, formatted by
		// GetCostString.
		Press("GymScreenUpgradeButton");
		Assert.Contains(LocUtils.GetCostString(BalanceDatabase.GymLevels.GetGymLevel(0).UpgradeCost - 100), ModalText);
		Press("OpenInvestmentScreen");
		Assert.Equal(EScreen.INVESTMENT_SCREEN, Current);
		Assert.Equal(0, PlayerData.GymLevel);
		// Going to the investment screen leaves the gym at level 0 and spends nothing.
		Assert.Equal(100, PlayerData.BankBalance);
	}

	[Fact]
	public void DormsUpgradeAndCancel()
	{
		Flow.ShowProspects();
		Run();
		Screen<ProspectsScreen>(EScreen.PROSPECT_LIST).ShowDormsScreen();
		Run();
		GymDormsScreen dorms = Screen<GymDormsScreen>(EScreen.GYM_DORMS_UPGRADE);
		int level = PlayerData.DormLevel;
		// The next level's row holds both the price paid now and the monthly cost it adds.
		Dorm dorm = BalanceDatabase.DormLevels.GetDormLevel(level + 1);
		int bank = PlayerData.BankBalance;
		int costs = PlayerData.MonthlyCosts;

		// Upgrade and CancelCurrent each ask first, and Confirm carries them out.
		dorms.Upgrade();
		Press("Confirm");
		Assert.Equal(level + 1, PlayerData.DormLevel);
		Assert.Equal(bank - dorm.UpgradeCost, PlayerData.BankBalance);
		Assert.Equal(costs + dorm.MonthlyCost, PlayerData.MonthlyCosts);

		// cancelling costs half the upgrade
		dorms.CancelCurrent();
		Press("Confirm");
		Assert.Equal(level, PlayerData.DormLevel);
		// Cancelling charges half the upgrade cost by integer division, on top of the price
		// already paid: a cost of 1001 takes 500 more.
		Assert.Equal(bank - dorm.UpgradeCost - dorm.UpgradeCost / 2, PlayerData.BankBalance);
		// The cancelled level's monthly cost is removed again.
		Assert.Equal(costs, PlayerData.MonthlyCosts);
	}

	[Fact]
	public void EquipmentIsBoughtIntoASlotAndSwappedOutToTheSpares()
	{
		m_Main.ShowGym();
		Run();
		GymScreen gym = Screen<GymScreen>(EScreen.GYM);
		int bank = PlayerData.BankBalance;

		gym.SelectEquipmentSlot(0);
		Run();
		PressListEntry();
		// The bought item's ID fills slot 0, and its price and name come from the equipment table
		// by that ID.
		int first = PlayerData.GymEquipment[0];
		GymEquipmentItem item = BalanceDatabase.GymEquipment.GetGymEquipment(first);
		Assert.Equal(bank - item.Price, PlayerData.BankBalance);
		Assert.Contains(item.Name.GetTranslationWithDefault(), View);

		// another group's item takes the slot; the first goes to the spares and comes back for nothing
		gym.SelectEquipmentSlot(0);
		Run();
		// The entry is picked by the translated name of the item found under the EQ_CARDIO_1 hash.
		PressListEntry(BalanceDatabase.GymEquipment.GetGymEquipment(NamedStrings.GetHashCode("EQ_CARDIO_1")).Name.GetTranslationWithDefault());
		// The swap puts the first item, and only it, into the spares.
		Assert.Equal(new[] { first }, PlayerData.SpareGymEquipment);
		bank = PlayerData.BankBalance;
		gym.SelectEquipmentSlot(0);
		Run();
		PressListEntry(item.Name.GetTranslationWithDefault());
		Assert.Equal(first, PlayerData.GymEquipment[0]);
		// Taking a spare back costs nothing, so the balance read after the swap is unchanged.
		Assert.Equal(bank, PlayerData.BankBalance);
	}

	// Sponsors -------------------------------------------------------------------------------------------------------

	[Fact]
	public void SponsorsForAFighterAndForTheGym()
	{
		PlayerFighterInfo fighter = Recruit();
		// Popularity before the sponsor, so the check can see that the boost is added exactly
		// once.
		float popularity = fighter.Popularity;
		Flow.ShowFighterDetailsScreen(fighter);
		Run();
		Screen<FighterDetailsScreen>(EScreen.FIGHTER_DETAILS).ShowSponsors();
		Run();
		Assert.Equal(EScreen.SPONSORS, Current);
		PressListEntry();

		Assert.Equal(EScreen.FIGHTER_DETAILS, Current);
		int sponsor = fighter.GetSponsorID();
		Assert.NotEqual(0, sponsor);
		// Popularity rises by the sponsor's boost for the fighter's league, compared to 4 decimal
		// places to allow for float rounding.
		Assert.Equal(popularity + BalanceDatabase.Sponsors.GetPopularityBoost(sponsor, fighter.CurrentLeague), fighter.Popularity, 4);
		Assert.True(fighter.GetSponsorPay(ECardPlacement.MainCard) > 0);
		// The sponsor button on the details screen carries the sponsor's name as its parameter.
		Assert.Contains(LocUtils.GetTermTranslationWithParameters("SponsorButtonTitle", new List<string>() { fighter.GetSponsorName() }), View);

		// the gym's corporate sponsor pays each month for its months
		m_Main.ShowGym();
		Run();
		Screen<GymScreen>(EScreen.GYM).ShowSponsorOptions();
		Run();
		PressListEntry();
		Assert.Equal(EScreen.GYM, Current);
		CorporateSponsor corporate = PlayerData.CurrentCorporateSponsor;
		Assert.NotNull(corporate);
		Assert.Contains(corporate.Name, View);
		// Each month end pays the sponsor's full income until SponsorshipMonthsLeft month ends
		// have passed.
		int months = PlayerData.SponsorshipMonthsLeft;
		for (int i = 0; i < months; ++i)
		{
			PlayerData.EndOfMonth();
			Assert.Equal(corporate.Income, PlayerData.CorporateSponsorshipAmountAtMonthEnd);
		}
		// After the last paid month, no corporate sponsor remains.
		Assert.Null(PlayerData.CurrentCorporateSponsor);
	}

	[Fact]
	public void ChangingAFighterSponsorAsksFirstAndSponsoredFightsRunOut()
	{
		PlayerFighterInfo fighter = Recruit();
		// Sponsors this fighter can take, as pairs whose First is the sponsor ID.
		List<Pair<int, int>> sponsors = BalanceDatabase.Sponsors.GetAvailableSponsorsForFighter(fighter);
		fighter.SetSponsor(sponsors[0].First, 2);
		string current = fighter.GetSponsorName().GetTranslationWithDefault();
		Flow.ShowFighterDetailsScreen(fighter);
		Run();
		FighterDetailsScreen details = Screen<FighterDetailsScreen>(EScreen.FIGHTER_DETAILS);
		details.ShowSponsors();
		Run();

		// another sponsor: "No" keeps the current one, "Yes" changes it
		SceneView view = SceneView.Capture();
		// A button in the shared scroll list whose label lacks the current sponsor's name, so it
		// is another sponsor; Find gives null if there is none.
		Button other = view.m_Buttons.Find(b => b.transform.IsChildOf(SharedScrollListManager.ContentHolder.transform) && !SceneView.Label(b).Contains(current));
		Press(other);
		// Pressing another sponsor asks first and names the current one.
		Assert.Contains(current, ModalText);
		Press("No");
		Assert.Equal(sponsors[0].First, fighter.GetSponsorID());
		Press(other);
		Press("Yes");
		Assert.NotEqual(sponsors[0].First, fighter.GetSponsorID());
		Assert.Equal(EScreen.FIGHTER_DETAILS, Current);

		// each fight counts down; after the last one the sponsor leaves and pays nothing
		for (int i = fighter.NumSponsorFightsRemaining; i > 0; --i)
		{
			// Counted down by hand to zero; after the last decrement the sponsor ID and the pay
			// both read 0.
			fighter.DecrementNumSponsorFightsRemaining();
		}
		Assert.Equal(0, fighter.GetSponsorID());
		Assert.Equal(0, fighter.GetSponsorPay(ECardPlacement.MainCard));
	}

	// Weight classes -------------------------------------------------------------------------------------------------

	static void PressWeightClass(int index)
	{
		// Presses the button of the row at that index in the shared scroll list; an index past the
		// rows throws.
		Press(SharedScrollListManager.ContentHolder.GetComponentsInChildren<WeightClassSetDescriptor>()[index].m_Button);
	}

	[Fact]
	public void ChangeAWeightClassAndItsFightersLeave()
	{
		PlayerFighterInfo fighter = Recruit();
		WeightClassEnums old = fighter.Fighter.WeightClass;
		Flow.ShowProspects();
		Run();
		Screen<ProspectsScreen>(EScreen.PROSPECT_LIST).ShowWeightClassChangeScreen();
		Run();
		Assert.Equal(EScreen.CHANGE_WEIGHTCLASSES, Current);
		ChangeWeightClassesScreen screen = Screen<ChangeWeightClassesScreen>(EScreen.CHANGE_WEIGHTCLASSES);

		// the fighter's class to replace, then the first class the gym doesn't have
		screen.ShowWeightClassChangingOptions();
		Run();
		int index = 0;
		// The loop has no bound of its own, so it needs the fighter's class to be in the gym's
		// set.
		while (PlayerData.WeightClasses[index] != old)
		{
			++index;
		}
		PressWeightClass(index);
		screen.ShowNewWeightClassOptions();
		Run();
		// The test expects row 0 of the new-class list, pressed next, to be this class: the first
		// class in display order that the gym lacks.
		WeightClassEnums replacement = PlayerStartScreen.m_WeightClassDisplayOrder.First(wc => !PlayerData.WeightClasses.IsClassInSet(wc));
		PressWeightClass(0);

		// the fighter who loses his class is listed, and the query counts him
		Assert.NotNull(SharedScrollListManager.ContentHolder.GetComponentInChildren<FighterLosingEntry>());
		// The fighter who would leave is named before the change is confirmed.
		Assert.Contains(fighter.NameFull, View);
		// The confirm button here carries the FighterDetailsApplyNickname label.
		Press("FighterDetailsApplyNickname");
		Assert.Contains(WeightClassNames.GetLongName(replacement).GetTranslationWithDefault(), ModalText);
		Press("Yes");

		Assert.Equal(EScreen.PROSPECT_LIST, Current);
		Assert.False(PlayerData.WeightClasses.IsClassInSet(old));
		Assert.True(PlayerData.WeightClasses.IsClassInSet(replacement));
		// The change releases the only fighter, who fought in the old class.
		Assert.Empty(PlayerData.Fighters);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void ChangingAClassNobodyFightsInAsksPlainlyAndNoKeepsIt()
	{
		// No fighter is recruited in this test, so changing slot 0 costs nobody a class.
		WeightClassEnums first = PlayerData.WeightClasses[0];
		Flow.ShowProspects();
		Run();
		Screen<ProspectsScreen>(EScreen.PROSPECT_LIST).ShowWeightClassChangeScreen();
		Run();
		Assert.Contains("WCChangeNotLosingFighters".GetTranslationWithDefault(), View);

		// Here the replacement is the first missing class in enum order, not display order as in
		// the test above, and the confirm is expected to pick it.
		WeightClassEnums replacement = System.Enum.GetValues(typeof(WeightClassEnums)).Cast<WeightClassEnums>().First(wc => !PlayerData.WeightClasses.IsClassInSet(wc));
		Press("FighterDetailsApplyNickname");
		// The query fills its original and new parameters with the two classes' long names.
		Assert.Equal(LocUtils.GetTermTranslationWithParameters("WCChangeConfirmQuery", new List<Pair<string, string>>()
		{
			new Pair<string, string>("original", WeightClassNames.GetLongName(first)),
			new Pair<string, string>("new", WeightClassNames.GetLongName(replacement)),
		}), ModalText);
		Press("No");
		Assert.True(PlayerData.WeightClasses.IsClassInSet(first));
		// No leaves the set as it was and stays on the change screen.
		Assert.Equal(EScreen.CHANGE_WEIGHTCLASSES, Current);

		Press("FighterDetailsApplyNickname");
		Press("Yes");
		Assert.False(PlayerData.WeightClasses.IsClassInSet(first));
		Assert.True(PlayerData.WeightClasses.IsClassInSet(replacement));
		// Confirming again and answering Yes swaps the class and goes back to the prospect list.
		Assert.Equal(EScreen.PROSPECT_LIST, Current);
	}
}
