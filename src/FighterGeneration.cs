/*
 * Builds randomized fighters for three uses: tiered opponents, gym prospects and prospects scouted
 * from a rival gym. Each public method creates a non-player Fighter, sets gender from the weight
 * class and picks an archetype. It then calls GenerateCommonFighterData for names, age, body
 * measurements and portrait, and AddBadges for badges drawn from the archetype. Tier, gym,
 * archetype and weight class data come from BalanceDatabase lookups. The prospect methods also
 * build archetype stats and a starting record, then wrap the fighter in a PlayerFighterInfo with
 * tier unlocks set up.
 */
using UnityEngine;

public class FighterGeneration
{
    /// <summary>
    /// It has no initializer, so it is 0 and tiers clamp to the range 0 to 4.
    /// </summary>
    private static int MIN_TIER;
    private static int MAX_TIER = 4;

    // Function to generate a non-Player fighter at whatever tier level we want.
    // Function performs all the necessary calculations required to generate that fighter.
    public static Fighter GenerateNonPlayerFighter(int for_tier, WeightClassEnums for_weight_class,
                                                   float drawChanceVar, float ncChanceVar)
    {
        // Clamp our requested tier level to sane values
        for_tier = Mathf.Clamp(for_tier, MIN_TIER, MAX_TIER);

        // Create fighter. Non-players may not have titles and so we can set this as such right away
        Fighter fighter = new Fighter(false /* is_player */);
        // Gender must be set before GenerateCommonFighterData, which picks forenames and the
        // portrait from it.
        fighter.SetGender(for_weight_class);

        // Figure out our TierBalance data
        TierBalanceData t_data = BalanceDatabase.TierBalance.GetTierBalanceData(for_tier);
        // With no balance data for the tier, the fighter keeps only gender and a fight delay: no
        // archetype, names, body data, badges or record are generated.
        if (t_data != null)
        {
            RivalGym rivalGym = BalanceDatabase.RivalGyms.GetGym(t_data.GymID);

            fighter.Archetype = rivalGym.GetRandomArchetype();
            // WeightClass must be assigned before GenerateCommonFighterData reads it for the age
            // and height ranges.
            fighter.WeightClass = for_weight_class;

            // Generate common fighter data
            GenerateCommonFighterData(ref fighter, for_tier);

            FighterArchetype archetype = BalanceDatabase.FighterArchetypes.GetFighterArchetype(fighter.Archetype);
            // This adds one technique badge and no personality badges.
            AddBadges(ref fighter, ref archetype, 1, 0);

            // Generate Records for our fighter
            fighter.Record = new FightRecord(t_data.GetRandomWins(), t_data.GetRandomLosses(), drawChanceVar, ncChanceVar);
        }

        // Integer Random.Range excludes its upper bound, so the delay is 0 to 3 months.
        fighter.MonthsToNextFight = UnityEngine.Random.Range(0, 4);

        return fighter;
    }

    // Generate a new prospect
    public static PlayerFighterInfo GenerateProspect(int min_tier, int max_tier, int gym_level,
                                                     WeightClassEnums weight_class, bool is_dorm_prospect)
    {
        Fighter new_prospect = new Fighter(false /* is_player */);
        new_prospect.SetGender(weight_class);

        // Pick a random tier from our constraints
        int rand_tier = UnityEngine.Random.Range(min_tier, max_tier + 1);
        // Clamp it to our sane values                                          
        rand_tier = UnityEngine.Mathf.Clamp(rand_tier, MIN_TIER, MAX_TIER);

        // Random archetype based on gym level
        GymLevel gym_lvl = BalanceDatabase.GymLevels.GetGymLevel(gym_level);
        // If the gym level is unknown, Archetype keeps the value the Fighter constructor gave it,
        // and the lookup below uses that.
        if (gym_lvl != null)
            new_prospect.Archetype = gym_lvl.GetRandomProspectArchetype();

        // Override stats for those dictated by our archetype
        FighterArchetype fighter_archetype = BalanceDatabase.FighterArchetypes.GetFighterArchetype(new_prospect.Archetype);
        if (fighter_archetype != null)
        {
            FighterStats stats;
            // Stats depend on the tier, the fighter's StatRandomSeed and the archetype. If no
            // archetype is found, the constructor's Stats remain.
            fighter_archetype.GenerateStats(out stats, rand_tier, new_prospect.StatRandomSeed, true);
            new_prospect.Stats = stats;
        }

        new_prospect.WeightClass = weight_class;

        // Generate common fighter data
        GenerateCommonFighterData(ref new_prospect, rand_tier);

        // Range(0, 2) gives 0 or 1 technique badge, and Range(2, 4) gives 2 or 3 personality
        // badges.
        AddBadges(ref new_prospect, ref fighter_archetype,
                               UnityEngine.Random.Range(0, 2),
                               UnityEngine.Random.Range(2, 4));

        // Generate Records for our fighter
        TierBalanceData t_data = BalanceDatabase.TierBalance.GetTierBalanceData(rand_tier);
        if (t_data != null)
        {
            // A new prospect starts with an empty record. The tier data is only checked for
            // existence here.
            new_prospect.Record = new FightRecord();
        }

        PlayerFighterInfo info = new PlayerFighterInfo(new_prospect, 0);
        info.SetupTierUnlocks();

        return info;
    }

    // Generate a scouted prospect
    public static PlayerFighterInfo GenerateScoutedProspect(int min_tier, int max_tier,
                                                            WeightClassEnums weight_class, RivalGym gym, float drawChanceVar, float ncChanceVar)
    {
        Fighter new_prospect = new Fighter(false /* is_player */);
        new_prospect.SetGender(weight_class);

        // Pick a random tier from our constraints
        int rand_tier = UnityEngine.Random.Range(min_tier, max_tier + 1);

        new_prospect.Archetype = gym.GetRandomArchetype();
        new_prospect.WeightClass = weight_class;

        // Generate common fighter data
        GenerateCommonFighterData(ref new_prospect, rand_tier);

        // Override stats for those dictated by our archetype
        FighterArchetype fighter_archetype = BalanceDatabase.FighterArchetypes.GetFighterArchetype(new_prospect.Archetype);
        if (fighter_archetype != null)
        {
            // Range(1, 2) can only return 1, so a scouted prospect gets one technique badge and 2
            // or 3 personality badges. Badges and stats are added only when the archetype is
            // found.
            AddBadges(ref new_prospect, ref fighter_archetype,
                               UnityEngine.Random.Range(1, 2),
                               UnityEngine.Random.Range(2, 4));

            FighterStats stats;
            fighter_archetype.GenerateStats(out stats, rand_tier, new_prospect.StatRandomSeed, true);
            new_prospect.Stats = stats;
        }

        TierBalanceData t_data = BalanceDatabase.TierBalance.GetTierBalanceData(rand_tier);
        if (t_data != null)
        {
            new_prospect.Record = new FightRecord();

            AnimationCurve curve = PlayerData.BalanceCurves.ProspectRecordCurve;
            // Wins and losses are drawn through the prospect record curve, then halved with
            // integer division. For example, 7 wins becomes 3 and 1 loss becomes 0.
            new_prospect.Record = new FightRecord((t_data.GetRandomWins(ref curve) / 2),
                                                  (t_data.GetRandomLosses(ref curve) / 2),
                                                  drawChanceVar, ncChanceVar);
        }

        PlayerFighterInfo info = new PlayerFighterInfo(new_prospect, 0);
        info.SetupTierUnlocks();

        return info;
    }

    /// <summary>
    /// Expects Gender and WeightClass to be set on the fighter before it is called.
    /// </summary>
    private static void GenerateCommonFighterData(ref Fighter fighter, int for_tier)
    {
        fighter.ForenameIndex = (fighter.Gender == EGender.Male) ? NameData.GetRandomForenameIndex() : 
            NameData.GetRandomFemaleForenameIndex();

        fighter.SurnameIndex = NameData.GetRandomSurnameIndex();
        fighter.NicknameIndex = NameData.GetRandomNicknameIndex();

        WeightClassData w_data = BalanceDatabase.WeightClassBalance.GetWeightClassData(fighter.WeightClass);
        if (w_data != null)
        {
            // The +1 makes the range inclusive: StartingAge 18 and MaxStartingAge 22 give ages 18
            // to 22. Age stays unchanged when the weight class has no data.
            fighter.Age = UnityEngine.Random.Range(w_data.StartingAge,
                                                   w_data.MaxStartingAge + 1); // Max exclusive
        }

        fighter.BirthdayMonth = UnityEngine.Random.Range(1, 13); // Max exclusive

        WeightClassData data = BalanceDatabase.WeightClassBalance.GetWeightClassData(fighter.WeightClass);
        // The +1 likewise includes HeightMax. Reach is then derived from height: a height of 70
        // passes 69 and 1 to the normal-distribution helper.
        fighter.Height = UnityEngine.Random.Range(data.HeightMin, data.HeightMax + 1);
        fighter.Reach = MathExtensions.GetRandomIntWithNormalDistribution(
                                                        (fighter.Height - 1), 1);

        // The seed can be any int except Int32.MaxValue, the exclusive bound. It is stored
        // alongside the portrait built from it, the gender and PortraitDataVersion.
        fighter.PortraitRandom = UnityEngine.Random.Range(System.Int32.MinValue, System.Int32.MaxValue);
        fighter.PortaitData = PortraitGeneration.GenerateFighterPortrait(false, fighter.PortraitRandom,
                                                                         fighter.Gender, fighter.PortraitDataVersion);

    }

    /// <summary>
    /// Callers may pass a null archetype, and AddBadges then does nothing. Otherwise both
    /// references go by ref to GenerateBadges.
    /// </summary>
    private static void AddBadges(ref Fighter fighter, ref FighterArchetype archetype,
                                 int num_techniques, int num_personality)
    {
        if (fighter != null && archetype != null)
            archetype.GenerateBadges(ref fighter, num_techniques, num_personality);
    }
}
