/*
 * Tests fighter state outside the screens: cardio drain in the fight simulation, a BoutAgreement's
 * binary round trip, and a coach's salary negotiation. MakeFighter gives every stat the same
 * value, so two fighters built by it differ only in ID and in what a test sets afterwards.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class FighterStateTests
{
	static Fighter MakeFighter(uint id, float stat)
	{
		Fighter fighter = new Fighter(false);
		fighter.ID = id;
		// The stats the constructor made are replaced with a fresh set before every stat is set to
		// the one value.
		fighter.Stats = new FighterStats(true);
		for (int i = 0; i < (int)EFighterStats.MAX; ++i)
		{
			fighter.Stats.SetStat((EFighterStats)i, stat);
		}
		return fighter;
	}

	[Fact]
	public void HighIntensityTiresAFighterFasterAndTiredFightersFightWorse()
	{
		SimFighterData steady = new SimFighterData(MakeFighter(1, 0.5f));
		SimFighterData brawler = new SimFighterData(MakeFighter(2, 0.5f));
		steady.FightIntensity = EFightIntensity.Low;
		brawler.FightIntensity = EFightIntensity.High;
		// Read before any drain, as the baseline for the tired comparison.
		float fresh_stat = brawler.GetStatModifiedByCardio(EFighterStats.StrikingOffensive);

		steady.ModifyCardio(-0.2f);
		// Both lose the same 0.2, so the brawler ending lower shows that the drain scales with
		// intensity.
		brawler.ModifyCardio(-0.2f);

		Assert.True(brawler.CardioForUI < steady.CardioForUI);
		Assert.True(brawler.GetStatModifiedByCardio(EFighterStats.StrikingOffensive) < fresh_stat);
		// the cardio bar follows the same drain as the simulation
		Assert.Equal(brawler.CardioForUI, brawler.ModifyCardioForUI(1.0f, 0.2f), 4);

		// the break between rounds gives some back, but never above full
		brawler.ModifyCardio(5.0f);
		// Adding 5.0 to a drained bar stops at full and doesn't go above 1.
		Assert.Equal(1.0f, brawler.CardioForUI);
	}

	[Fact]
	public void BookedTitleDefenceSurvivesSaveAndLoad()
	{
		PlayerFighterInfo champ = new PlayerFighterInfo(MakeFighter(7, 0.6f), 20);
		string location = "NV";
		// The third and fourth arguments come back as DateMonth and DateYear, and the last as
		// EventNumber; the second and the one before the last are not checked.
		FightOffer offer = new FightOffer(MakeFighter(9, 0.5f), 3, 4, 2016, ECardPlacement.MainEvent, ref location, 2, 12);
		offer.IsTitleFight = true;

		BoutAgreement saved = new BoutAgreement(champ, offer);
		saved.TravelOption = ETravelCost.Expensive;
		saved.TravelCost = 1200;
		saved.PlayerFighterMissesWeight = true;

		MemoryStream stream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(stream);
		saved.Save(ref bw);
		stream.Position = 0;
		BinaryReader br = new BinaryReader(stream);
		BoutAgreement loaded = new BoutAgreement();
		loaded.Load(ref br);

		Assert.Equal(7u, loaded.PlayersFighterID);
		Assert.Equal(9u, loaded.OpponentID);
		// LeagueID is taken from the player's fighter, not from the offer.
		Assert.Equal(champ.CurrentLeague, loaded.LeagueID);
		Assert.Equal(4, loaded.DateMonth);
		Assert.Equal(2016, loaded.DateYear);
		Assert.Equal(12, loaded.EventNumber);
		Assert.Equal("NV", loaded.Location);
		Assert.Equal(ECardPlacement.MainEvent, loaded.CardPlacement);
		Assert.True(loaded.IsTitleFight);
		Assert.True(loaded.WasTitleDefence);		// the opponent is a contender, so our fighter holds the belt
		Assert.Equal(ETravelCost.Expensive, loaded.TravelOption);
		Assert.Equal(1200, loaded.TravelCost);
		Assert.True(loaded.PlayerFighterMissesWeight);
		// Position at Length shows that Load read every byte Save wrote, so a field that is saved
		// but not loaded fails here.
		Assert.Equal(stream.Length, stream.Position);
	}

	[Fact]
	public void CoachTakesTheTopWageButNotAContractPastTheirLastWorkingYear()
	{
		FighterStats stats = new FighterStats(true);
		stats.SetStat(EFighterStats.StrikingOffensive, 0.5f);
		// The two coaches differ only in the eighth argument: the current year for the veteran,
		// five years on for the young one.
		Coach veteran = new Coach(0, 0, 1, stats, 0.5f, 2, 1000, PlayerData.Year, new System.Collections.Generic.List<int>());
		Coach young = new Coach(0, 0, 1, stats, 0.5f, 2, 1000, PlayerData.Year + 5, new System.Collections.Generic.List<int>());

		CoachSalaryNegotiation with_young = new CoachSalaryNegotiation(young);
		Assert.True(with_young.GetSalary(ENegotiationOptions.Option1) < with_young.GetSalary(ENegotiationOptions.Option3));
		Assert.True(with_young.GetContractLength(ENegotiationOptions.Option1) < with_young.GetContractLength(ENegotiationOptions.Option3));
		Assert.True(with_young.OfferContract(young, ENegotiationOptions.Option3, ENegotiationOptions.Option3));

		CoachSalaryNegotiation with_veteran = new CoachSalaryNegotiation(veteran);
		int chances = 0;
		// Offers continue until the negotiation allows no more, and the veteran refuses every one.
		// The count must equal the misc balance value, or 3 if the key isn't found.
		while (with_veteran.CanMakeAnotherOffer())
		{
			Assert.False(with_veteran.OfferContract(veteran, ENegotiationOptions.Option3, ENegotiationOptions.Option3));
			++chances;
		}
		Assert.Equal(BalanceDatabase.GetMiscBalanceInt(MiscBalanceKeyStrings.NUM_CHANCES_TO_NEGOTIATE_WITH_COACHES, 3), chances);
	}
}
