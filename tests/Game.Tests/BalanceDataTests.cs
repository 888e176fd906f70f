using System.Collections.Generic;
using I2.Loc;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so every test starts with TestScene.Begin; the
/// assembly runs tests one at a time.
/// </summary>
public class BalanceDataTests
{
	public BalanceDataTests()
	{
		TestScene.Begin("BalanceDataTests");
	}

	[Fact]
	public void NewGymProspectsFightAShippedBoutToAResult()
	{
		Assert.True(Singleton<BalanceDatabase>.Instance.Loaded);

		// a new gym (level 0) recruits from tiers 0 up to the level's prospect tier
		GymLevel gym = BalanceDatabase.GymLevels.GetGymLevel(0);
		// Prospects may come from any tier up to this one, so its ProspectMaxStat is the upper
		// bound for every stat checked below.
		TierBalanceData top_tier = BalanceDatabase.TierBalance.GetTierBalanceData(gym.ProspectMaxTier);
		List<PlayerFighterInfo> prospects = new List<PlayerFighterInfo>();
		for (int i = 0; i < gym.NumProspects; i++)
		{
			prospects.Add(FighterGeneration.GenerateProspect(0, gym.ProspectMaxTier, 0, WeightClassEnums.Lightweight, false));
		}

		WeightClassData lightweight = BalanceDatabase.WeightClassBalance.GetWeightClassData(WeightClassEnums.Lightweight);
		foreach (PlayerFighterInfo prospect in prospects)
		{
			Fighter f = prospect.Fighter;
			Assert.InRange(f.Height, lightweight.HeightMin, lightweight.HeightMax);
			Assert.InRange(f.Age, lightweight.StartingAge, lightweight.MaxStartingAge);
			Assert.False(string.IsNullOrEmpty(f.Surname));
			for (int s = 0; s < (int)EFighterStats.MAX; s++)
			{
				// The small margin lets a stat that lands exactly on the cap pass despite float
				// rounding.
				Assert.InRange(f.GetStat((EFighterStats)s), 0.0f, top_tier.ProspectMaxStat + 0.0001f);
			}
		}

		// a local-pro opponent from the tier's rival gym
		int tier = BalanceDatabase.FightLeagues.GetTierForLeague(NamedStrings.GetHashCode("FightLeagueLocalPro"));
		// The data places the local pro league at tier 1; a change to the league table fails the
		// test here.
		Assert.Equal(1, tier);
		Fighter opponent = FighterGeneration.GenerateNonPlayerFighter(tier, WeightClassEnums.Lightweight, 0.05f, 0.02f);
		// The two sides get distinct IDs, 1 for ours and 99 for the opponent.
		opponent.ID = 99;
		opponent.GenerateStats(tier);
		Assert.NotEqual(0, opponent.Archetype);

		PlayerFighterInfo fighter = prospects[0];
		fighter.Fighter.ID = 1;
		FightSimulation fight = new FightSimulation(fighter, opponent, false);
		List<string> lines = new List<string>();
		fight.SayLineCallback += (string line, ref List<FightActionSequence> actions) => lines.Add(line);

		int[] techniques = new int[2];
		// This first call counts as round 1, so rounds starts at 1 and only the later StartRound
		// calls add to it.
		fight.StartRound(EFightIntensity.Normal, EFightLocationPreference.GoWithFlow, ref techniques);
		int rounds = 1;
		int chunks = 0;
		EFightState state = fight.CanContinueFight();
		while (state != EFightState.END_FIGHT)
		{
			// The cap of 1000 steps makes a fight that never ends fail the test instead of hanging
			// it.
			Assert.True(chunks++ < 1000, "the fight did not end");
			if (state == EFightState.END_ROUND)
			{
				fight.StartRound(EFightIntensity.Normal, EFightLocationPreference.GoWithFlow, ref techniques);
				rounds++;
			}
			else
			{
				fight.ContinueFight();
			}
			state = fight.CanContinueFight();
		}

		// Max is the bound of EFightResult, so any real result is below it.
		Assert.NotEqual(EFightResult.Max, fight.GetFightResult());
		Assert.InRange(rounds, 1, fight.GetNumberOfRounds());
		// a round opening per round and a line per chunk played
		Assert.True(lines.Count > rounds);
		Assert.All(lines, l => Assert.False(string.IsNullOrEmpty(l)));
	}

	[Fact]
	public void EveryFightBucketPickFindsAChunkWithAUsableLine()
	{
		Fighter fighter = new Fighter(false);
		FightSystemData system = BalanceDatabase.FightSystemData;

		List<FightChunk> picked = new List<FightChunk>();
		// Every picker value from 0 to 9 is tried, so each bucket of every table is reached at
		// least once.
		for (int picker = 0; picker <= 9; picker++)
		{
			// Standing has no ground position, so Max is passed in its place.
			picked.Add(system.GetFightChunk(fighter, EFightLocation.Standing, EFighterGroundPosition.Max, picker));
			picked.Add(system.GetFightChunk(fighter, EFightLocation.Standing, EFightLocation.Ground, EFighterGroundPosition.Max, picker));
			foreach (EFighterGroundPosition pos in new[] { EFighterGroundPosition.Top, EFighterGroundPosition.Bottom })
			{
				picked.Add(system.GetFightChunk(fighter, EFightLocation.Ground_Striking, pos, picker));
				picked.Add(system.GetFightChunk(fighter, EFightLocation.Ground_Submission, pos, picker));
				picked.Add(system.GetFightChunk(fighter, EFightLocation.Ground, EFightLocation.Standing, pos, picker));
			}
		}

		foreach (FightChunk chunk in picked)
		{
			Assert.NotNull(chunk);
			Assert.NotNull(BalanceDatabase.FightChunks.GetFightChunkLineForFighter(chunk, fighter));
			// A single chunk may end a fight, but never as a unanimous decision.
			if (chunk.EndsFights())
			{
				Assert.NotEqual(EFightResult.UnanimousDecision, chunk.FightEnd);
			}
		}
	}

	[Fact]
	public void MiscValuesAndNamedRowsAreFoundUnderTheGamesHashes()
	{
		// ints and floats live in separate dictionaries: a key is only found through the getter of its type
		Assert.Equal(50000, BalanceDatabase.GetMiscBalanceInt(MiscInt.StartingBankBalance, -1));
		Assert.Equal(-1.0f, BalanceDatabase.GetMiscBalanceFloat(MiscInt.StartingBankBalance, -1.0f));
		Assert.Equal(0.05f, BalanceDatabase.GetMiscBalanceFloat(MiscBalance.ProspectScoutedInfluencedMatchupPercent, -1.0f));
		Assert.Equal(24, BalanceDatabase.GetMiscBalanceInt(MiscBalance.FighterMinCareerLength, -1));

		// the IAP packs take their cash from the int table
		AssetsIAP.InitialiseIAPPackAmounts();
		Assert.Equal(500000, AssetsIAP.PACK_4.CurrencyAmount);

		// rows looked up by hashes the code computes at run time
		Assert.NotNull(BalanceDatabase.Injuries.GetInjuryBand(EInjuryBand.Long));
		Assert.True(BalanceDatabase.Badges.HasEffect(NamedStrings.GetHashCode("FB_EXCHAMP"), EBadgeEffect.ExChampion));
		// The cast assumes the weight class enum runs from 0 in the order of the key table, as
		// CoreTypesTests checks.
		for (int wc = 0; wc < DataAccessHelper.WeightClassKeyNames.Length; wc++)
		{
			Assert.NotNull(BalanceDatabase.WeightClassBalance.GetWeightClassData((WeightClassEnums)wc));
		}
		Assert.NotNull(BalanceDatabase.Commentary.GetRandomTextTagForFightCommentary(CommentaryKeys.FINAL_TITLE));
		Assert.Equal("FightLeagueLocalPro", BalanceDatabase.GetLeagueName(NamedStrings.GetHashCode("FightLeagueLocalPro")));
		// The local league sits at tier 0, one below the local pro league at tier 1.
		Assert.Equal(0, BalanceDatabase.FightLeagues.GetTierForLeague(BalanceDatabase.GetLocalLeagueID()));
	}

	[Fact]
	public void LocationsAndResultsReadInEnglishAndAWomanGetsAFemaleLineWhereThereIsOne()
	{
		// every country, state and menu region shows as its English name, not its code
		List<string> locations = BalanceDatabase.Regions.GetListOfLocations(2);
		locations.AddRange(BalanceDatabase.Regions.GetListOfLocations(3));
		foreach (RegionForMenu region in BalanceDatabase.Regions.MenuRegions)
		{
			locations.AddRange(region.Locations);
		}
		foreach (string location in locations)
		{
			Assert.NotEqual(location, location.GetLocationString());
		}

		// every way a fight ends has a text, and none reads as the name of an opponent not known yet
		for (EFightResult result = 0; result < EFightResult.Max; result++)
		{
			// The result's name is the failure message, so a missing term names itself.
			Assert.True(LocalizationManager.HasTerm(result.ToString()), result.ToString());
			Assert.NotEqual("UnknownOpponent".GetTranslationWithDefault(), result.ToString().GetTranslationWithDefault());
		}

		// a listed line with a female text reads so for a woman; a listed line without one keeps its text
		Assert.Equal("Your fighter can't cover her costs.", "PostFightCannotCoverCosts".GetTranslationWithDefault(true));
		Assert.Equal("PostFightCoverCostsFormat".GetTranslationWithDefault(), "PostFightCoverCostsFormat".GetTranslationWithDefault(true));
	}
}
