/*
 * Holds the player's gym state (level, dorm, sponsor, reputation, fighters, prospects, coaches,
 * cross-training, equipment, reports and team records) and runs its monthly training and money
 * logic. Prospect generation, recruiting and churn keep m_CurrentProspects and m_ProspectInfo as
 * parallel lists, adding and removing at the same index in both. Monthly update methods read
 * tuning values from BalanceDatabase and call into PlayerData for ranks, leagues, fight offers and
 * objectives. Costs and income are worked out on demand from the gym and dorm level, coaches,
 * cross-training and reputation. Save and Load stream the persisted fields in one fixed order,
 * with count limits guarding each list.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerGymSettings
{
    /// <summary>
    /// Upper limits for list counts read in Load. Each check rejects a count equal to the limit, so
    /// the most entries accepted is one less (199 fighters, 49 prospects, 9 coaches, 4
    /// cross-training slots, 39 equipment slots, 14 league histories).
    /// </summary>
    const int MAX_FIGHTERS = 200;
    const int MAX_PROSPECTS = 50;
    const int MAX_COACHES = 10;
    const int MAX_CROSS_TRAINING_SLOTS = 5;
    const int MAX_GYM_EQUIPMENT = 40;
    const int MAX_FIGHT_TEAM_LEAGUE_HISTORIES = 15;

    //this data is saved and loaded within player data
    int m_GymLevel;
    int m_SponsorID;
    int m_SponsorMonthsRemaining;
    int m_MaxGeneratedCoachTier;                                                                //store this here to avoid potentially revealing duplicate coaches if the league tier decreases over time (players should earn it)
    int m_SponsorshipAmountAtMonthEnd;                                                          //store how much we earned from sponsorship in case we lose it on the last month of it so we can show that the player earned it at the end of month update

    /// <summary>
    /// A negative dorm level means no dorm: HasDorm tests for &gt;= 0, and GetDormLevel(-1) is
    /// relied on to return null, so generation and costs add nothing for dorms.
    /// </summary>
    int m_DormLevel = -1;                                                                       //default to no dorms
    /// <summary>
    /// Base reputation in the range 0 to 1. ModifyGymReputation clamps it, and GetGymReputation
    /// adds the fighter popularity and belt bonuses on top before clamping again.
    /// </summary>
    float m_GymRep = 0.2f;
    /// <summary>
    /// Lazily filled from balance data the first time RecruitFighter needs it; -1 is the "not
    /// loaded yet" sentinel.
    /// </summary>
    int m_MinFighterCareerLength = -1;                                                          //defaults to < 0 so that we know we have not loaded it from balance yet

    /// <summary>
    /// Signed roster. Many loops here reach m_Fighters[i].Fighter without a null check, so entries
    /// are expected to hold a fighter.
    /// </summary>
    List<PlayerFighterInfo> m_Fighters = new List<PlayerFighterInfo>();

    /// <summary>
    /// m_CurrentProspects and m_ProspectInfo must stay the same length and line up by index: entry
    /// i of m_ProspectInfo holds the dorm flag and month timer for prospect i. Every add and remove
    /// in this class touches both lists together.
    /// </summary>
    List<PlayerFighterInfo> m_CurrentProspects = new List<PlayerFighterInfo>();
    List<ProspectInfo> m_ProspectInfo = new List<ProspectInfo>();

    List<Coach> m_Coaches = new List<Coach>();

    List<CrossTrainingSelection> m_CurrentCrossTrainingOptions = new List<CrossTrainingSelection>();

    /// <summary>
    /// One int per equipment slot, sized to the gym level's slot count by
    /// UpdateGymEquipmentListSize. Empty slots are filled with 0 when the list grows.
    /// </summary>
    List<int> m_GymEquipment = new List<int>();
    List<int> m_SpareGymEquipment = new List<int>();                                            //this is for holding gym equipment that the player purchased. Players can pause the purchase of gym equipment to store it and apply it to their gym at a later time. 
    FighterStats m_GymEquipmentStats = new FighterStats(true);
    /// <summary>
    /// Scratch flags indexed by EFighterStats, rebuilt on each TrainFighters call. A stat stays
    /// true (decays) unless some coach or cross-training gym trained it this month.
    /// </summary>
    bool[] m_ShouldDecayStat = new bool[(int)EFighterStats.FS_NUM_FIGHTER_STATS];

    FighterReports m_FighterReports = new FighterReports();
    FightTeamRecord m_FightTeamRecord = new FightTeamRecord();
    /// <summary>
    /// One history per league id; AddFightTeamLeagueResult finds an existing entry by LeagueID
    /// before it adds a new one.
    /// </summary>
    List<FightTeamLeagueHistory> m_FightTeamLeagueResults = new List<FightTeamLeagueHistory>();


    #region ACCESSORS
    public int GymLevel 
    { 
        get { return m_GymLevel; }
        // Setting the level also resizes m_GymEquipment to the new level's slot count, keeping
        // existing slot values where they still fit.
        set
        {
            m_GymLevel = value;
            UpdateGymEquipmentListSize();
        }
    }
    public int DormLevel
    {
        get { return m_DormLevel; }
        set
        {
            m_DormLevel = value;
        }
    }
    public int CorporateSponsor
    {
        get { return m_SponsorID; }
        set
        {
            m_SponsorID = value;
        }
    }
    public int SponsorMonthsRemaining
    {
        get { return m_SponsorMonthsRemaining; }
        set
        {
            m_SponsorMonthsRemaining = value;
        }
    }
    public int MaxGeneratedCoachTier
    {
        get { return m_MaxGeneratedCoachTier; }
        set
        {
            m_MaxGeneratedCoachTier = value;
        }
    }
    public bool HasDorm
    {
        get
        {
            return m_DormLevel >= 0;
        }
    }
    /// <summary>
    /// The list setters below swap the stored reference, and the getters hand out the live list, so
    /// callers that change a returned list change the gym's state directly.
    /// </summary>
    public List<PlayerFighterInfo> Fighters
    {
        get
        {
            return m_Fighters;
        }
        set
        {
            m_Fighters = value;
        }
    }
    /// <summary>
    /// Replacing Prospects or ProspectInfo on its own would break their index pairing; set both
    /// together.
    /// </summary>
    public List<PlayerFighterInfo> Prospects
    {
        get { return m_CurrentProspects; }
        set
        {
            m_CurrentProspects = value;
        }
    }
    public List<ProspectInfo> ProspectInfo
    {
        get { return m_ProspectInfo; }
        set { m_ProspectInfo = value; }
    }
    public List<Coach> Coaches
    {
        get
        {
            return m_Coaches;
        }
        set
        {
            m_Coaches = value;
        }
    }
    public List<CrossTrainingSelection> CurrentCrossTraining
    {
        get
        {
            return m_CurrentCrossTrainingOptions;
        }
        set
        {
            m_CurrentCrossTrainingOptions = value;
        }
    }
    public List<int> GymEquipment
    {
        get
        {
            return m_GymEquipment;
        }
        set
        {
            m_GymEquipment = value;
        }
    }
    public List<int> SpareGymEquipment
    {
        get
        {
            return m_SpareGymEquipment;
        }
        set
        {
            m_SpareGymEquipment = value;
        }
    }
    public FighterStats GymEquipmentStats
    {
        get
        {
            return m_GymEquipmentStats;
        }
        set
        {
            m_GymEquipmentStats = value;
        }
    }
    public FighterReports FighterReports
    {
        get { return m_FighterReports; }
        set { m_FighterReports = value; }
    }

    /// <summary>
    /// Read-only on purpose: the record is changed only through the TeamRecord* and
    /// UpdateTeamRecord methods, which check it for null.
    /// </summary>
    public FightTeamRecord TeamRecord
    {
        get { return m_FightTeamRecord; }
    }
    #endregion

    #region PROSPECTS
    /// <summary>
    /// Fills the prospect pool up to the gym's NumProspects plus the dorm's NumberOfFighters. With
    /// from_scratch the pool is first emptied. Otherwise only the shortfall is made; for example
    /// gym 3, dorm 2, 1 existing gives 4 new prospects, and if the pool already holds 5 or more the
    /// count is zero or negative and nothing is made. The first num_dorm_prospects new ones are
    /// dorm prospects, whatever the flags of the prospects already present.
    /// </summary>
    public void GenerateProspects(bool from_scratch)
    {
        if (from_scratch)
        {
            m_CurrentProspects.Clear();
            m_ProspectInfo.Clear();
        }

        //get number of prospects
        int num_to_generate = 0;
        int prospects_max_tier = 0;
		// A missing gym level leaves both the count and the max tier at 0.
		GymLevel gl = BalanceDatabase.GymLevels.GetGymLevel(m_GymLevel);
        if (gl != null)
        {
            num_to_generate += gl.NumProspects;
            prospects_max_tier = gl.ProspectMaxTier;
        }

        //include dorm fighters
        int dorm_min_tier = 0;
        int dorm_max_tier = 0;
        // A missing dorm (for example level -1) leaves every dorm value at 0, so all generated
        // prospects go down the basic path.
        Dorm dorm = BalanceDatabase.DormLevels.GetDormLevel(m_DormLevel);
        int num_dorm_prospects = 0;
        if (dorm != null)
        {
            num_to_generate += dorm.NumberOfFighters;
            num_dorm_prospects = dorm.NumberOfFighters;
            dorm_min_tier = dorm.MinTierForGeneration;
            dorm_max_tier = dorm.MaxTierForGeneration;
        }

        //don't count existing prospects
        num_to_generate -= m_CurrentProspects.Count;

        //gotta cache init data
        float influenced_format_percent = BalanceDatabase.GetMiscBalanceFloat(MiscBalance.ProspectScoutedInfluencedMatchupPercent, 0.05f);
        float accurate_format_percent = BalanceDatabase.GetMiscBalanceFloat(MiscBalance.ProspectScoutedAccurateMatchupPercent, 0.02f);

        //create new prospects
        for (int i = 0; i < num_to_generate; ++i)
        {
            WeightClassEnums weight_class = PlayerData.WeightClasses.GetWeightClassForGeneration();

            //if here dorm prospects were not found, fall back to basic logic
            if (i < num_dorm_prospects)
            {
                // Dorm prospects are scouted: their tier range runs from the dorm minimum up to
                // the gym's max tier plus the dorm's max tier, they use the default rival gym, and
                // their info entry is flagged as a dorm prospect.
                PlayerFighterInfo f = FighterGeneration.GenerateScoutedProspect(0 + dorm_min_tier, prospects_max_tier + dorm_max_tier, weight_class, BalanceDatabase.RivalGyms.GetDefaultGym(), influenced_format_percent, accurate_format_percent);
                m_CurrentProspects.Add(f);
                m_ProspectInfo.Add(new ProspectInfo(true));
            }
            else
            {
                PlayerFighterInfo f = FighterGeneration.GenerateProspect(0, prospects_max_tier, m_GymLevel, weight_class, false);
                m_CurrentProspects.Add(f);
                m_ProspectInfo.Add(new ProspectInfo(false));
            }
        }
    }
    /// <summary>
    /// Adds at most one prospect per call, and only when the pool is below the gym-plus-dorm total.
    /// The new one is a dorm prospect while the flagged dorm entries are still below the dorm's
    /// capacity; for example dorm capacity 2 with one dorm entry present gives a dorm prospect, and
    /// a second dorm entry would make the next one a basic prospect. ProspectChurn calls it after
    /// clearing out expired prospects.
    /// </summary>
    public void GenerateProspect()
    {
        int num_to_generate = 0;
        int prospects_max_tier = 0;
        GymLevel gl = BalanceDatabase.GymLevels.GetGymLevel(m_GymLevel);
        if (gl != null)
        {
            num_to_generate += gl.NumProspects;
            prospects_max_tier = gl.ProspectMaxTier;
        }

        //include dorm fighters
        int dorm_min_tier = 0;
        int dorm_max_tier = 0;
        Dorm dorm = BalanceDatabase.DormLevels.GetDormLevel(m_DormLevel);
        int num_dorm_prospects = 0;
        if (dorm != null)
        {
            num_to_generate += dorm.NumberOfFighters;
            num_dorm_prospects = dorm.NumberOfFighters;
            dorm_min_tier = dorm.MinTierForGeneration;
            dorm_max_tier = dorm.MaxTierForGeneration;
        }

        num_to_generate -= m_CurrentProspects.Count;

        if (num_to_generate > 0)
        {
            // Counts dorm prospects already present from the parallel info list, since the
            // prospect objects carry no dorm flag here.
            int num_dorm_entries_in_list = 0;
            for (int i = 0; i < m_ProspectInfo.Count; ++i)
            {
                num_dorm_entries_in_list += m_ProspectInfo[i].IsDormProspect ? 1 : 0;
            }

            WeightClassEnums weight_class = PlayerData.WeightClasses.GetWeightClassForGeneration();

            if (num_dorm_entries_in_list < num_dorm_prospects)
            {
                // Unlike GenerateProspects, the dorm path here uses GenerateProspect with the
                // final flag true rather than GenerateScoutedProspect.
                PlayerFighterInfo f = FighterGeneration.GenerateProspect(0 + dorm_min_tier, prospects_max_tier + dorm_max_tier, m_GymLevel, weight_class, true);
                m_CurrentProspects.Add(f);
                m_ProspectInfo.Add(new ProspectInfo(true));
            }
            else
            {
                PlayerFighterInfo f = FighterGeneration.GenerateProspect(0, prospects_max_tier, m_GymLevel, weight_class, false);
                m_CurrentProspects.Add(f);
                m_ProspectInfo.Add(new ProspectInfo(false));
            }
        }
    }
    #endregion

    #region FIGHTERS
    /// <summary>
    /// Returns true when the gym level allows more fighters than the number currently able to take
    /// fights; fighters who can't take fights do not count. For example a limit of 5 with 6 signed,
    /// 2 of them injured, gives 4 active and returns true. A missing gym level returns false.
    /// </summary>
    public bool CanRecruitNewFighter()
    {
        GymLevel gl = BalanceDatabase.GymLevels.GetGymLevel(m_GymLevel);
        if (gl != null)
        {
            int active_fighters = 0;
            for (int i = 0; i < m_Fighters.Count; ++i)
            {
                if (m_Fighters[i].CanTakeFights)
                {
                    ++active_fighters;
                }
            }

            //don't count injured fighters against max fighters limit, as we're just protecting against rosters getting too full, 
            //and they are still getting trained during the individual weeks because of the injury time

            return gl.NumberOfFighters > active_fighters;
        }
        return false;
    }
    /// <summary>
    /// Signs a fighter: removes it from the prospect pool if present, marks it as a player fighter
    /// with a new ID and the given contract percentage, makes sure the retiral age leaves at least
    /// the minimum career length, adds it to the roster and completes the recruit objective.
    /// Recruiting a fighter already on the roster (checked by reference) changes nothing and only
    /// shows a message in debug builds.
    /// </summary>
    public void RecruitFighter(PlayerFighterInfo fighter, int contractPercent)
    {
        //find prospect in the prospect list and remove it from the prospect list since we're recruiting that fighter
        int index = m_CurrentProspects.IndexOf(fighter);
        // The same index is removed from both prospect lists to keep their pairing.
        if (index > -1)
        {
            m_CurrentProspects.RemoveAt(index);
            m_ProspectInfo.RemoveAt(index);
        }

        PlayerFighterInfo info = m_Fighters.Find(item => item == fighter);
        if (info == null)
        {
            fighter.Fighter.IsPlayerFighter = true;
            fighter.Fighter.GenerateID();

            fighter.ContractPercentage = contractPercent;

            if (m_MinFighterCareerLength == -1)
            {
                m_MinFighterCareerLength = BalanceDatabase.GetMiscBalanceInt(MiscBalance.FighterMinCareerLength, 2);
            }

            //ensure retirement scripted start date is far enough out so that the players shouldn't see it if they don't skip far forward time (player should stop fights about 3-4 months in advance?)
            if (fighter.RetiralAge - fighter.Fighter.Age < m_MinFighterCareerLength)
            {
                fighter.RetiralAge = fighter.Fighter.Age + m_MinFighterCareerLength;
            }

            m_Fighters.Add(fighter);

            PlayerData.CompleteObjective(EObjective.RecruitFighter);
        }
        else
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                ModalWindow.ShowMessage("Already have this fighter recruited", "Confirm", null, false);
            }
        }
    }
    /// <summary>
    /// Removes a fighter and its links to the gym: coach badge tracking, the belt-holder objective
    /// and team title record, the retiral career goal, league fight-team history, optional move
    /// back to the local league, and fighter reports. Nothing happens when the fighter has no
    /// Fighter object. The rank check runs before the league move, so a belt is judged in the
    /// fighter's current league.
    /// </summary>
    public void ReleaseFighter(PlayerFighterInfo fighter, bool remove_from_league)
    {
        if (fighter.Fighter != null)
        {
            //remove from coach fighter references
            for (int i = 0; i < m_Coaches.Count; ++i)
            {
                m_Coaches[i].RemoveFighterFromBadgeTracking(fighter.Fighter.ID);
            }

            // Rank 0 is the belt holder, so releasing a champion counts for the retire-with-belt
            // objective.
            if (PlayerData.GetRank(fighter.Fighter.ID, fighter.CurrentLeague, fighter.Fighter.WeightClass) == 0)
            {
                PlayerData.CompleteObjective(EObjective.RetiresWithBelt);

                //update the team record by removing the last title this fighter won
                PlayerData.TeamRecordLostBelt(fighter);
             
            }

            fighter.CheckRetiralCareerGoal();

            RemoveFighterFromFightTeamLeagueResult(fighter.Fighter.ID);

            if (remove_from_league)
            {
                // Moves the fighter from its current league into the local league id.
                PlayerData.MovePlayerFighterToLeague(fighter, BalanceDatabase.GetLocalLeagueID(), fighter.CurrentLeague);
            }

            m_FighterReports.RemoveReportForFighter(fighter.Fighter.ID);
            // Removal is by fighter ID rather than reference, so a different PlayerFighterInfo
            // object for the same fighter is removed too.
            m_Fighters.RemoveAll(item => item.Fighter != null && item.Fighter.ID == fighter.Fighter.ID);                //remove the fighter based upon ID as we could be comparing a new fighter and the old fighter
        }
    }
    /// <summary>
    /// Linear scan of the roster by fighter ID.
    /// </summary>
    public bool IsPlayerFighter(uint fighter_id)
    {
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            if (fighter_id == m_Fighters[i].Fighter.ID)
            {
                return true;
            }
        }
        return false;
    }
    public void ModifyAllFightersHappiness(float happiness_delta)
    {
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            m_Fighters[i].ModifyHappiness(happiness_delta);
        }
    }
    /// <summary>
    /// An ID not on the roster is ignored.
    /// </summary>
    public void ModifyFighterHappiness(uint fighter_id, float happiness_delta)
    {
        PlayerFighterInfo info = m_Fighters.Find(item => item.Fighter.ID == fighter_id);
        if (info != null)
        {
            info.ModifyHappiness(happiness_delta);
        }
    }
    #endregion

    #region COACHES
    /// <summary>
    /// Unlike fighters, every coach on the list counts toward the gym level's coach limit. A
    /// missing gym level returns false.
    /// </summary>
    public bool CanRecruitNewCoach()
    {
        GymLevel gl = BalanceDatabase.GymLevels.GetGymLevel(m_GymLevel);
        if (gl != null)
        {
            return gl.NumberOfCoaches > m_Coaches.Count;
        }
        return false;
    }
    /// <summary>
    /// Adds the coach with its contract terms and a new ID, gives every signed fighter a one-off
    /// boost to the coach's best stat, and shifts base reputation by the coach's GymRepDelta read
    /// as a percentage (5 becomes +0.05, then clamped to 0..1).
    /// </summary>
    public void RecruitCoach(Coach coach, int contractLength, int monthlyPay)
    {
        m_Coaches.Add(coach);
        coach.MonthsRemainingOnContract = contractLength;
        coach.MonthlyCost = monthlyPay;

        coach.GenerateID();

        BoostFighterStatsOnCoachHire(coach);

        ModifyGymReputation(coach.GymRepDelta / 100.0f);

        PlayerData.CompleteObjective(EObjective.RecruitCoach);
    }
    /// <summary>
    /// Removes the coach and then applies the matching one-off reduction to every fighter. The
    /// coach object itself is still used after removal to pick the stat. Base reputation is not
    /// changed back.
    /// </summary>
    public void ReleaseCoach(Coach coach)
    {
        m_Coaches.Remove(coach);
        
        ReduceFighterStatsOnCoachRelease(coach);
    }
    void BoostFighterStatsOnCoachHire(Coach coach)
    {
        if (coach != null)
        {
            // Defaults to +0.01. ReduceFighterStatsOnCoachRelease uses its own balance value,
            // default -0.01, so hiring and releasing cancel only when the two values match.
            float improve_rate = BalanceDatabase.GetMiscBalanceFloat(MiscBalance.CoachHireChangeOnBestStat, 0.01f);

            for (int i = 0; i < m_Fighters.Count; ++i)
            {
                coach.ModifyFighterWithCoachesBestStat(m_Fighters[i].Fighter, improve_rate);
            }
        }
    }
    void ReduceFighterStatsOnCoachRelease(Coach coach)
    {
        if (coach != null)
        {
            float improve_rate = BalanceDatabase.GetMiscBalanceFloat(MiscBalance.CoachReleaseChangeOnBestStat, -0.01f);

            for (int i = 0; i < m_Fighters.Count; ++i)
            {
                coach.ModifyFighterWithCoachesBestStat(m_Fighters[i].Fighter, improve_rate);
            }
        }
    }
    /// <summary>
    /// Raises the stored tier to the highest league tier among signed fighters and returns it. The
    /// value never goes down, even when fighters later drop to lower leagues. GetLeague is expected
    /// to find every fighter's league.
    /// </summary>
    public int GetMaxGeneratedCoachTier()
    {
        //just loop over fighters and see if anyone's league is the highest we have seen so far, I don't think we need to track any kind of min, you'd have to be lower and someone would have to be lower than you
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            FightLeague league = BalanceDatabase.FightLeagues.GetLeague(m_Fighters[i].CurrentLeague);
            if (league.Tier > m_MaxGeneratedCoachTier)
            {
                m_MaxGeneratedCoachTier = league.Tier;
            }
        }

        return m_MaxGeneratedCoachTier;
    }
    #endregion

    #region SPONSOR
    /// <summary>
    /// Replaces any current sponsor. An id of 0 means no sponsor to the other sponsor methods.
    /// </summary>
    public void SetSponsor(int id, int num_months)
    {
        m_SponsorID = id;
        m_SponsorMonthsRemaining = num_months;
    }
    /// <summary>
    /// Monthly sponsor countdown. The month's income is captured before the sponsor is cleared, so
    /// a deal ending this month still reports its last payment. For example, with 1 month left the
    /// count goes to 0, the income is stored, and the sponsor id is reset to 0. With no sponsor,
    /// the stored amount is reset to 0.
    /// </summary>
    public void ReduceSponsorMonthsRemaining()
    {
        if (m_SponsorID != 0)
        {
            --m_SponsorMonthsRemaining;

            m_SponsorshipAmountAtMonthEnd = GetCorporateSponsorMonthlyIncome();

            if (m_SponsorMonthsRemaining == 0)
            {
                m_SponsorID = 0;
            }
        }
        else
        {
            m_SponsorshipAmountAtMonthEnd = 0;
        }
    }
    #endregion

    #region COST AND INCOME
    /// <summary>
    /// Sum of the four monthly cost sources below. Each of them is 0 when its balance data or list
    /// is missing or empty.
    /// </summary>
    public int GetTotalMonthlyCost()
    {
        return GetMonthlyCostForGym() + GetMonthlyCostForCoaches() + GetMonthlyCostForCrossTraining() + GetMonthlyCostForDorms();
    }
    public int GetMonthlyCostForGym()
    {
        GymLevel gl = BalanceDatabase.GymLevels.GetGymLevel(m_GymLevel);
        if (gl != null)
        {
            return gl.MonthlyCost;
        }

        return 0;
    }
    public int GetMonthlyCostForCoaches()
    {
        int total = 0;

        for (int i = 0; i < m_Coaches.Count; ++i)
        {
            total += m_Coaches[i].MonthlyCost;
        }

        return total;
    }
    public int CountActiveFighters()
    {
        int count = 0;
        for(int i = 0; i < m_Fighters.Count; ++i)
        {
            if(m_Fighters[i].CanTakeFights) { ++count; }
        }
        return count;
    }
    /// <summary>
    /// Adds up the chosen cost tier of every cross-training selection and multiplies it by the
    /// number of fighters able to take fights. For example, selections costing 100 and 50 with 3
    /// active fighters give 450. Selections whose gym id is not found add nothing.
    /// </summary>
    public int GetMonthlyCostForCrossTraining()
    {
        int total = 0;

        int active_fighters = CountActiveFighters();

        for (int i = 0; i < m_CurrentCrossTrainingOptions.Count; ++i)
        {
            CrossTraining cross_training = BalanceDatabase.CrossTrainingGyms.GetCrossTrainingGym(m_CurrentCrossTrainingOptions[i].GymID);
            if (cross_training != null)
            {
                total += cross_training.GetCost(m_CurrentCrossTrainingOptions[i].CostSelection);
            }
        }

        return total * active_fighters;                 //scale by the number of active fighters. Cost will go to 0 if you have no fighters in training.
    }
    public int GetMonthlyCostForDorms()
    {
        Dorm dorm = BalanceDatabase.DormLevels.GetDormLevel(m_DormLevel);
        if (dorm != null)
        {
            return dorm.MonthlyCost;
        }

        return 0;
    }
    /// <summary>
    /// Total of sponsor income and reputation-based training income. Because training income calls
    /// GetGymReputation, working out income can also complete the gym reputation objective.
    /// </summary>
    public int GetTotalMonthlyIncome()
    {
        return GetCorporateSponsorMonthlyIncome() + GetMonthlyTrainingIncome();
    }
    public int GetCorporateSponsorMonthlyIncome()
    {
        CorporateSponsor sponsor = BalanceDatabase.CorporateSponsors.GetCorporateSponsor(m_SponsorID);
        if (sponsor != null)
        {
            return sponsor.Income;
        }

        return 0;
    }
    /// <summary>
    /// Last value stored by ReduceSponsorMonthsRemaining, not the current sponsor's rate.
    /// </summary>
    public int GetCorporateSponsorshipAmountAtMonthEnd()
    {
        return m_SponsorshipAmountAtMonthEnd;
    }
    public int GetMonthlyTrainingIncome()
    {
        return BalanceDatabase.GetIncomeForGymRepAtLevel(m_GymLevel, GetGymReputation());
    }
    #endregion

    #region UPDATE
    /// <summary>
    /// Monthly training pass over the shared decay flags. Every stat is first marked to decay. Each
    /// coach then trains the fighters who can take fights, the fighters returning from injury, and
    /// every prospect, and clears the decay flag for its best stat and that stat's paired stat.
    /// Each cross-training gym raises its stat on active fighters and clears that stat's flag.
    /// Last, each fighter not returning from injury decays the stats still flagged. Since the flags
    /// are shared, a stat trained for anyone is kept from decaying for everyone.
    /// </summary>
    public void TrainFighters()
    {
        int stat_count = (int)EFighterStats.FS_NUM_FIGHTER_STATS;

        //reset tracking of how fighter stats are allowed to decay this month        
        for (int i = 0; i < stat_count; ++i)
        {
            m_ShouldDecayStat[i] = true;
        }

        //make coaches train fighters based upon their coaching style
        float training_effectiveness = BalanceDatabase.GetMiscBalanceFloat(MiscBalance.FightersInInjuryReturnTrainingEffectiveness, 0.25f);
        float min_training_effectiveness = BalanceDatabase.GetMiscBalanceFloat(MiscBalance.FighterMinTrainingEffectivenessAtLowHappiness, 0.5f);
        float max_training_effectiveness = BalanceDatabase.GetMiscBalanceFloat(MiscBalance.FighterMaxTrainingEffectivenessAtHighHappiness, 1.0f);

        for (int i = 0; i < m_Coaches.Count; ++i)
        {
            if (m_Coaches[i] != null)
            {
                for (int j = 0; j < m_Fighters.Count; ++j)
                {
                    PlayerFighterInfo fighter = m_Fighters[j];
                    if (fighter.CanTakeFights)
                    {
                        // Happiness 0..1 is mapped onto the balance range (defaults 0.5 to 1.0),
                        // then this month's training penalty is subtracted.
                        float converted_happiness = fighter.Happiness.ConvertValueToNewRange(0.0f, 1.0f, min_training_effectiveness, max_training_effectiveness);
                        m_Coaches[i].TrainFighter(fighter.Fighter, false, converted_happiness - fighter.PercentReductionInTrainingEffectivenessThisMonth);
                    }
                    else if(fighter.ReturningFromInjury)
                    {
                        m_Coaches[i].TrainFighter(fighter.Fighter, true, training_effectiveness);
                    }
                }

                for (int j = 0; j < m_CurrentProspects.Count; ++j)
                {
                    PlayerFighterInfo prospect = m_CurrentProspects[j];
                    if (prospect != null)
                    {
                        m_Coaches[i].TrainFighter(prospect.Fighter, true, training_effectiveness);
                    }
                }

                EFighterStats best_stat = m_Coaches[i].GetBestStatEnum();

                //skip this so we don't go below the min stats for fighters
                if (best_stat < EFighterStats.FS_NUM_FIGHTER_STATS)
                {
                    m_ShouldDecayStat[(int)best_stat] = false;
                }

                EFighterStats sub_stat = FighterStats.GetCorrespondingStat(best_stat);  //This will train the type the coach specialzies in and the fighter's best stat they 
                if (sub_stat < EFighterStats.FS_NUM_FIGHTER_STATS)
                {
                    m_ShouldDecayStat[(int)sub_stat] = false;
                }
            }
        }

        //cross training gyms
        for (int i = 0; i < m_CurrentCrossTrainingOptions.Count; ++i)
        {
            CrossTraining gym = BalanceDatabase.CrossTrainingGyms.GetCrossTrainingGym(m_CurrentCrossTrainingOptions[i].GymID);
            if (gym != null)
            {
                // The gym's rate is read as a percentage: a rate of 2 gives 0.02.
                float improvement_rate = 0.01f * gym.GetImprovementRate(m_CurrentCrossTrainingOptions[i].CostSelection);                
                EFighterStats stat = FighterStatsEnumLookup.GetFighterStatEnumEntry(gym.GymStatAffected);
                for (int j = 0; j < m_Fighters.Count; ++j)
                {
                    if (m_Fighters[j].CanTakeFights)
                    {
                        // Per-fighter rate, for example 0.02 minus a 0.005 penalty gives 0.015,
                        // never below 0. A GoodStudent badge then multiplies it, so with the
                        // default 1.5 it becomes 0.0225.
                        float actual_improvement_rate = UnityEngine.Mathf.Max(0.0f, improvement_rate - m_Fighters[j].PercentReductionInTrainingEffectivenessThisMonth);
                        float good_student_bonus = m_Fighters[j].Fighter.HasBadgeWithEffect(EBadgeEffect.GoodStudent) ? BalanceDatabase.GetMiscBalanceFloat(MiscBalance.GoodStudentCrossTrainingBonus, 1.5f) : 1.0f;
                        
                        // UI values are compared before and after so that a report is added only
                        // when the displayed stat actually changes.
                        int old_stat = m_Fighters[j].Fighter.GetStatForUI(stat);
                        m_Fighters[j].Fighter.Stats.ImproveStat(stat, actual_improvement_rate * good_student_bonus, 1.0f);
                        int new_stat = m_Fighters[j].Fighter.GetStatForUI(stat);                        

                        if (new_stat != old_stat)
                        {
                            m_FighterReports.AddReport(m_Fighters[j].Fighter.ID, new FRStatChange(stat, old_stat, new_stat));
                        }
                    }
                }

                if (stat < EFighterStats.FS_NUM_FIGHTER_STATS)
                {
                    m_ShouldDecayStat[(int)stat] = false;
                }
            }
        }

        //decay all stats that are not trained this month - done on fighters vs all stats as fighters have a min that stats will never decay below
        float monthly_decay_amount = BalanceDatabase.GetMiscBalanceFloat(MiscBalance.FighterUntrainedStatDecayPercent, 0.0025f);
        float injured_monthly_decay_amount = BalanceDatabase.GetMiscBalanceFloat(MiscBalance.FighterInjuredStatDecayPercent, 0.04f);
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            PlayerFighterInfo fighter = m_Fighters[i];
            if (fighter != null && !fighter.ReturningFromInjury)
            {
                // The decay flags are passed by ref and shared by every fighter in this loop. The
                // last argument picks the injured decay rate (default 0.04 instead of 0.0025)
                // while injury months remain.
                fighter.Fighter.Stats.DecayStats(fighter.Fighter.ID, ref m_ShouldDecayStat, monthly_decay_amount, injured_monthly_decay_amount, fighter.MonthsOfInjuryRemaining > 0);
            }
        }
    }
    /// <summary>
    /// Ages both signed fighters and prospects by the given month value; null entries are skipped.
    /// </summary>
    public void UpdateFighterAges(int month)
    {
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            PlayerFighterInfo fighter = m_Fighters[i];
            if (fighter != null)
            {
                fighter.Fighter.GetOlder(month);
            }
        }

        for (int i = 0; i < m_CurrentProspects.Count; ++i)
        {
            PlayerFighterInfo prospect = m_CurrentProspects[i];
            if (prospect != null)
            {
                prospect.Fighter.GetOlder(month);
            }
        }
    }
    /// <summary>
    /// Once-a-month countdown: the fight-offer timer stops at 0, and each call also advances every
    /// fighter's injury and drug ban timers, so calling it twice in a month would advance them
    /// twice.
    /// </summary>
    public void DecrementMonthsToNextFightOffer()
    {
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            if (m_Fighters[i].MonthsToNextFightOffer > 0)
            {
                --m_Fighters[i].MonthsToNextFightOffer;
            }

            m_Fighters[i].UpdateInjuryTimeRemaining();
            m_Fighters[i].UpdateDrugBanRemaining();
        }
    }
    /// <summary>
    /// Clears the per-fighter monthly training penalty that TrainFighters subtracts; a value not
    /// cleared here carries into the next training pass.
    /// </summary>
    public void ResetTrainingAdjustments()
    {
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            m_Fighters[i].PercentReductionInTrainingEffectivenessThisMonth = 0.0f;
        }
    }
    /// <summary>
    /// Takes one month off every coach contract and removes the coaches whose contracts have
    /// finished, posting a "released" or "leave" tweet depending on IsLastYearWillWorkHere. Coaches
    /// removed here skip the fighter stat reduction that ReleaseCoach applies.
    /// </summary>
    public void UpdateCoachContracts()
    {
        //only advance when nothing was removed because we're modifying the collection
        int i = 0;
        while (i < m_Coaches.Count)
        {
            Coach coach = m_Coaches[i];
            if(coach != null)
            {
                coach.UpdateMonthsRemainingOnContract(-1);
                if (coach.IsContractFinished())
                {
                    if(coach.IsLastYearWillWorkHere)
                    {
                        TweetHelpers.CoachTweet(NamedStrings.GetHashCode(NamedStrings.Values.tweet_coach_released), m_Coaches[i], string.Empty, false, false);
                    }
                    else
                    {
                        TweetHelpers.CoachTweet(NamedStrings.GetHashCode(NamedStrings.Values.tweet_coach_leave), m_Coaches[i], string.Empty, false, false);
                    }

                    // After RemoveAt, the next coach moves into index i; continue checks it
                    // without advancing. For example, with [A, B, C] and B expiring, C is checked
                    // next at index 1.
                    m_Coaches.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }
    #endregion

    #region searching fighter data
    /// <summary>
    /// Returns the first fighter in roster order that has no offer cooldown, can take fights, is
    /// not drug banned and has nothing booked. A local-league fighter qualifies right away. A
    /// fighter in another league qualifies only if PlayerData returns at least one offer for the
    /// league's NumFightsToOffer (1 when the league isn't found). Returns null when nobody
    /// qualifies.
    /// </summary>
    public PlayerFighterInfo GetFighterWithNoFightThatNeedsBooking()
    {
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            PlayerFighterInfo fighter = m_Fighters[i];

            if (fighter != null &&
                fighter.MonthsToNextFightOffer < 1 &&
                fighter.CanTakeFights &&
                !fighter.DrugBanned &&
                !PlayerData.DoesFighterHaveFightBooked(fighter.Fighter.ID))
            {
                if (fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
                {
                    int num_fights = 1;
                    FightLeague league = BalanceDatabase.FightLeagues.GetLeague(fighter.CurrentLeague);
                    if (league != null)
                    {
                        num_fights = league.NumFightsToOffer;
                    }

                    List<FightOffer> offers = PlayerData.GetFightOffers(fighter, num_fights);
                    if (offers != null && offers.Count > 0)
                    {
                        return fighter;
                    }
                }
                else if (fighter != null)
                {
                    return fighter;
                }
            }
        }

        return null;
    }
    public void TrackPlayerFighterRankings()
    {
        for(int i = 0; i < m_Fighters.Count; ++i)
        {
            m_Fighters[i].UpdateRankForTracking();
        }
    }
    #endregion

    #region PROSPECTS
    /// <summary>
    /// With clean_out, each prospect whose month timer has reached 0 or less is removed (from both
    /// lists) on a 50% roll, since Random.Range(0, 2) with ints returns 0 or 1. Every prospect that
    /// stays, including an expired one that survived the roll, has its timer lowered by one. Dorm
    /// flags are not checked here. Then, with or without clean_out, GenerateProspect adds at most
    /// one replacement.
    /// </summary>
    public void ProspectChurn(bool clean_out)
    {
        //clean out prospects based upon their month timer, leave any dorm prospects that were generated
        if (clean_out)
        {
            int num_fighters_removed = 0;
            int index = 0;
            while (index < m_ProspectInfo.Count)
            {
                if (m_ProspectInfo[index].Month <= 0 && UnityEngine.Random.Range(0, 2) == 0)
                {
                    //remove fighter
                    m_CurrentProspects.RemoveAt(index);
                    //remove prospect info associated with fighter
                    m_ProspectInfo.RemoveAt(index);
                    ++num_fighters_removed;                    
                }
                else
                {
                    //if no first available, reduce the timer on it
                    m_ProspectInfo[index].Month--;
                    // The index moves on only when nothing was removed, because RemoveAt shifts
                    // the next entry into this index.
                    ++index;
                }
            }
        }

        //regenerate prospects
        GenerateProspect();
    }
    /// <summary>
    /// Drops every prospect of the given weight class from both parallel lists, with the same
    /// keep-index-on-remove loop.
    /// </summary>
    public void RemoveProspectsForWeightClass(WeightClassEnums weight_class)
    {
        int index = 0;
        while (index < m_CurrentProspects.Count)
        {
            if (m_CurrentProspects[index].Fighter.WeightClass == weight_class)
            {
                m_CurrentProspects.RemoveAt(index);
                m_ProspectInfo.RemoveAt(index);
                continue;
            }
            ++index;
        }
    }
    #endregion

    #region GYMREP
    /// <summary>
    /// Changes base reputation only, clamped to 0..1; for example 0.95 + 0.1 gives 1.0.
    /// </summary>
    public void ModifyGymReputation(float delta)
    {
        m_GymRep += delta;
        m_GymRep = UnityEngine.Mathf.Clamp(m_GymRep, 0.0f, 1.0f);
    }
    /// <summary>
    /// Effective reputation: base rep, plus a popularity term from the roster's average popularity
    /// mapped through the balance range (defaults -0.1 to 0.1), plus each belt holder's league
    /// bonus, clamped to 0..1. For example an average popularity of 0.75 becomes 0.5 on the -1..1
    /// scale before mapping. With no fighters it is just the base. Reaching 1.0 also completes the
    /// gym reputation objective, so this getter has a side effect.
    /// </summary>
    public float GetGymReputation()
    {
        float total = m_GymRep;

        if (m_Fighters.Count > 0)
        {
            //get fighter pop effect
            float fighter_pops = 0.0f;
            for (int i = 0; i < m_Fighters.Count; ++i)
            {
                fighter_pops += m_Fighters[i].Popularity;
            }
            fighter_pops /= m_Fighters.Count;                       //pop is a 0 to 1 value, but I want a -1 to 1 so converting so we can subtract it and get the effect we want
            fighter_pops = fighter_pops * 2.0f - 1.0f;
            total += fighter_pops.ConvertValueToNewRange(-1.0f, 1.0f, BalanceDatabase.GetMiscBalanceFloat(MiscBalance.GymRepFromPops_Min, -0.1f), BalanceDatabase.GetMiscBalanceFloat(MiscBalance.GymRepFromPops_Max, 0.1f));

            //get belt bonus
            float belt_bonus = 0.0f;
            for (int i = 0; i < m_Fighters.Count; ++i)
            {
                if (PlayerData.GetRank(m_Fighters[i].Fighter.ID, m_Fighters[i].CurrentLeague, m_Fighters[i].Fighter.WeightClass) == 0)         //0th rank means they are the belt holder
                {
                    belt_bonus += BalanceDatabase.FightLeagues.GetBeltRepBonusForLeague(m_Fighters[i].CurrentLeague);
                }
            }

            total += belt_bonus;
        }

        total = UnityEngine.Mathf.Clamp(total, 0.0f, 1.0f);
        
        if(total.AlmostEquals(1.0f, float.Epsilon))
        {
            PlayerData.CompleteObjective(EObjective.GymRep);
        }

        return total;
    }
    #endregion

    #region OPPONENT REFERENCE
    /// <summary>
    /// Returns true when any signed fighter's fight or title-fight history, or any fight-team
    /// league history, names the given ID as an opponent. The league histories are checked inside
    /// the fighter loop, so with an empty roster the result is false.
    /// </summary>
    public bool IsRetiredFighterReferenced(uint id)
    {
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            if (m_Fighters[i].History != null)
            {
                List<FightResult> fights = m_Fighters[i].History.Fights;
                for (int j = 0; j < fights.Count; ++j)
                {
                    if (fights[j].OpponentID == id)
                    {
                        return true;
                    }
                }

                List<TitleFightResult> title_fights = m_Fighters[i].History.TitleFights;
                for(int j = 0; j < title_fights.Count; ++j)
                {
                    if(title_fights[j].OpponentID == id)
                    {
                        return true;
                    }
                }
            }

            for(int j = 0; j < m_FightTeamLeagueResults.Count; ++j)
            {
                if(m_FightTeamLeagueResults[j].HasEntryForNonPlayerFighter(id))
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region FIGHT TEAM RECORD
    /// <summary>
    /// Builds the team record from the current roster once; the HasBootstrapped flag is saved with
    /// the record, so later calls do nothing. Titles are sorted after all fighters have been added.
    /// </summary>
    public void BootstrapFightTeamRecord()
    {
        if (m_FightTeamRecord != null && !m_FightTeamRecord.HasBootstrapped)        //we only need to do this once EVER for the entire game
        {
            for(int i = 0; i < m_Fighters.Count; ++i)
            {
                m_FightTeamRecord.BootstrapTeamRecord(m_Fighters[i]);
            }

            m_FightTeamRecord.HasBootstrapped = true;
            m_FightTeamRecord.SortTitles();            
        }
    }
    /// <summary>
    /// Deltas are added straight onto the record, so negative values can undo earlier results.
    /// </summary>
    public void UpdateTeamRecord(int win_delta, int loss_delta, int draw_delta, int no_contest_delta)
    {
        if(m_FightTeamRecord != null)
        {
            m_FightTeamRecord.Record.Wins += win_delta;
            m_FightTeamRecord.Record.Losses += loss_delta;
            m_FightTeamRecord.Record.Draws += draw_delta;
            m_FightTeamRecord.Record.NoContests += no_contest_delta;            
        }
    }
    public void TeamRecordWonBelt(PlayerFighterInfo fighter, bool interim_title = false)
    {
        if(m_FightTeamRecord != null)
        {
            m_FightTeamRecord.TitleWon(fighter, interim_title);           
        }
    }
    public void TeamRecordLostBelt(PlayerFighterInfo fighter)
    {
        if (m_FightTeamRecord != null)
        {
            m_FightTeamRecord.TitleLost(fighter);
        }
    }
    public void TeamRecordRemoveTitleJustAwarded(PlayerFighterInfo fighter)
    {
        if(m_FightTeamRecord != null)
        {
            m_FightTeamRecord.RemoveLastTitleFor(fighter);
        }
    }
    public void TeamRecordReinstateFightersTitle(PlayerFighterInfo fighter, bool was_interim_title)
    {
        if(m_FightTeamRecord != null)
        {
            m_FightTeamRecord.ReinstateFightersTitle(fighter, was_interim_title);
        }
    }
    #endregion

    #region FIGHT TEAM LEAGUE RECORD
    /// <summary>
    /// Records a player fighter's result under its league's history, creating the history on first
    /// use. For a non-local league the league must be found through PlayerData, and the opponent
    /// and the league's current event number are stored; if it isn't found, nothing is recorded.
    /// For the local league the opponent and event are stored as 0.
    /// </summary>
    public void AddFightTeamLeagueResult(uint player_fighter, uint opponent, EFightResult result, EFightOutcome outcome, int league_id)
    {
        if (league_id != BalanceDatabase.GetLocalLeagueID())
        {
            League l = PlayerData.GetLeague(league_id);
            if (l != null)
            {
                for (int i = 0; i < m_FightTeamLeagueResults.Count; ++i)
                {
                    if (m_FightTeamLeagueResults[i].LeagueID == league_id)
                    {
                        m_FightTeamLeagueResults[i].AddFightResult(player_fighter, opponent, result, outcome, l.EventNumber);
                        return;
                    }
                }

                FightTeamLeagueHistory info = new FightTeamLeagueHistory(league_id);
                info.AddFightResult(player_fighter, opponent, result, outcome, l.EventNumber);
                m_FightTeamLeagueResults.Add(info);
            }
        }
        else
        {
            for(int i = 0; i < m_FightTeamLeagueResults.Count; ++i)
            {
                if(m_FightTeamLeagueResults[i].LeagueID == league_id)
                {
                    m_FightTeamLeagueResults[i].AddFightResult(player_fighter, 0, result, outcome, 0);
                    return;
                }
            }

            FightTeamLeagueHistory info = new FightTeamLeagueHistory(league_id);
            info.AddFightResult(player_fighter, 0, result, outcome, 0);
            m_FightTeamLeagueResults.Add(info);
        }
    }
    /// <summary>
    /// Applies the change to every history with a matching league id; an unknown league changes
    /// nothing.
    /// </summary>
    public void ChangeFightOutcome(uint player_fighter, uint opponent, EFightOutcome outcome, int league_id)
    {
        for (int i = 0; i < m_FightTeamLeagueResults.Count; ++i)
        {
            if (m_FightTeamLeagueResults[i].LeagueID == league_id)
            {
                m_FightTeamLeagueResults[i].ChangeFightOutcome(player_fighter, opponent, outcome);
            }
        }
    }
    /// <summary>
    /// Strips the fighter from every league history; ReleaseFighter calls this before it removes
    /// the fighter.
    /// </summary>
    public void RemoveFighterFromFightTeamLeagueResult(uint id)
    {
        //if found in any results, remove so as to not create duplicates
        for (int j = 0; j < m_FightTeamLeagueResults.Count; ++j)
        {
            m_FightTeamLeagueResults[j].RemoveHistoryForPlayerFighter(id);
        }
    }
    #endregion

    #region SAVE LOAD
    /// <summary>
    /// Write order here must match Load exactly: scalars, then each list as a count followed by its
    /// entries, then the equipment stats, reports, team record and league histories. Reading fewer
    /// or more values on either side shifts every later field.
    /// </summary>
    public void Save(ref System.IO.BinaryWriter bw)
    {
        bw.Write(m_GymLevel);
        bw.Write(m_DormLevel);
        bw.Write(m_SponsorID);
        bw.Write(m_SponsorMonthsRemaining);
        bw.Write(m_GymRep);

        bw.Write(m_Fighters.Count);
        for (int i = 0; i < m_Fighters.Count; ++i)
        {
            m_Fighters[i].Save(ref bw);
        }

        bw.Write(m_CurrentProspects.Count);
        for (int i = 0; i < m_CurrentProspects.Count; ++i)
        {
            m_CurrentProspects[i].Save(ref bw);
        }
        // Prospect info is written as a bool plus an int per entry, right after the prospects, so
        // the parallel lists come back with matching counts.
        bw.Write(m_ProspectInfo.Count);
        for(int i = 0; i < m_ProspectInfo.Count; ++i)
        {
            bw.Write(m_ProspectInfo[i].IsDormProspect);
            bw.Write(m_ProspectInfo[i].Month);
        }

        bw.Write(m_Coaches.Count);
        for (int i = 0; i < m_Coaches.Count; ++i)
        {
            m_Coaches[i].Save(ref bw);
        }

        bw.Write(m_CurrentCrossTrainingOptions.Count);
        for (int i = 0; i < m_CurrentCrossTrainingOptions.Count; ++i)
        {
            bw.Write(m_CurrentCrossTrainingOptions[i].GymID);
            bw.Write(m_CurrentCrossTrainingOptions[i].CostSelection);
        }

        bw.Write(m_GymEquipment.Count);
        for (int i = 0; i < m_GymEquipment.Count; ++i)
        {
            bw.Write(m_GymEquipment[i]);
        }

        bw.Write(m_SpareGymEquipment.Count);
        for(int i = 0; i < m_SpareGymEquipment.Count; ++i)
        {
            bw.Write(m_SpareGymEquipment[i]);
        }

        m_GymEquipmentStats.Save(ref bw);

        m_FighterReports.Save(ref bw);

        // Runs after the equipment list has already been written, so it affects the in-memory list
        // only, not the values saved in this call.
        UpdateGymEquipmentListSize();                           //do this right before we save it off to make sure it is the right size and not become corrupt

        m_FightTeamRecord.Save(ref bw);

        bw.Write(m_FightTeamLeagueResults.Count);
        for(int i = 0; i < m_FightTeamLeagueResults.Count; ++i)
        {
            m_FightTeamLeagueResults[i].Save(ref bw);
        }
    }
    /// <summary>
    /// Reads the fields in Save's order. Entries are appended to the existing lists, so Load
    /// expects an instance whose lists start empty. Each count is range-checked before any element
    /// is read, and a bad count throws ArgumentException. m_GymLevel is assigned directly, so the
    /// equipment list is not resized here.
    /// </summary>
    public void Load(ref System.IO.BinaryReader br)
    {
        m_GymLevel = br.ReadInt32();
        m_DormLevel = br.ReadInt32();
        m_SponsorID = br.ReadInt32();
        m_SponsorMonthsRemaining = br.ReadInt32();
        m_GymRep = br.ReadSingle();

        int count = br.ReadInt32();
        if (count >= MAX_FIGHTERS || count < 0)
        {
            throw new System.ArgumentException("Num entries for fighters is too large or negative, save data is misaligned!");
        }
        // Setting Capacity ahead of the loop sizes the list once for the validated count.
        m_Fighters.Capacity = count;
        for (int i = 0; i < count; ++i)
        {
            PlayerFighterInfo fighter = new PlayerFighterInfo();
            fighter.Load(ref br);
            m_Fighters.Add(fighter);
        }

        count = br.ReadInt32();
        if (count >= MAX_PROSPECTS || count < 0)
        {
            throw new System.ArgumentException("Num entries for prospects is too large or negative, save data is misaligned!");
        }
        m_CurrentProspects.Capacity = count;
        for (int i = 0; i < count; ++i)
        {
            PlayerFighterInfo prospect = new PlayerFighterInfo();
            prospect.Load(ref br);
            m_CurrentProspects.Add(prospect);
        }
        count = br.ReadInt32();
        if (count >= MAX_PROSPECTS || count < 0)
        {
            throw new System.ArgumentException("Num entries for prospects info is too large or negative, save data is misaligned!");
        }
        m_ProspectInfo.Capacity = count;
        for(int i = 0; i < count; ++i)
        {
            ProspectInfo info = new ProspectInfo();
            info.IsDormProspect = br.ReadBoolean();
            info.Month = br.ReadInt32();
            m_ProspectInfo.Add(info);
        }

        count = br.ReadInt32();
        if (count >= MAX_COACHES || count < 0)
        {
            throw new System.ArgumentException("Num entries for coaches is too large or negative, save data is misaligned!");
        }
        m_Coaches.Capacity = count;
        for (int i = 0; i < count; ++i)
        {
            Coach coach = new Coach();
            coach.Load(ref br);
            m_Coaches.Add(coach);
        }

        count = br.ReadInt32();
        if (count >= MAX_CROSS_TRAINING_SLOTS || count < 0)
        {
            throw new System.ArgumentException("Num entries for cross training is too large or negative, save data is misaligned!");
        }
        m_CurrentCrossTrainingOptions.Capacity = count;
        for (int i = 0; i < count; ++i)
        {
            CrossTrainingSelection selection = new CrossTrainingSelection();
            selection.GymID = br.ReadInt32();
            selection.CostSelection = br.ReadInt32();
            m_CurrentCrossTrainingOptions.Add(selection);
        }

        count = br.ReadInt32();
        if (count >= MAX_GYM_EQUIPMENT || count < 0)
        {
            throw new System.ArgumentException("Num entries for gym equipment is too large or negative, save data is misaligned!");
        }
        for (int i = 0; i < count; ++i)
        {
            m_GymEquipment.Add(br.ReadInt32());
        }

        count = br.ReadInt32();
        if (count >= MAX_GYM_EQUIPMENT || count < 0)
        {
            throw new System.ArgumentException("Num entries for spare gym equipment is too large or negative, save data is misaligned!");
        }
        for(int i = 0; i < count; ++i)
        {
            m_SpareGymEquipment.Add(br.ReadInt32());
        }

        m_GymEquipmentStats.Load(ref br);

        m_FighterReports.Load(ref br);

        // Saves older than version 26 have no team record; the default empty record stays and can
        // later be filled by BootstrapFightTeamRecord.
        if(PlayerData.LoadingSaveVersion >= 26)
        {
            m_FightTeamRecord.Load(ref br);
        }

        // League histories exist only from save version 29; older saves leave the list empty.
        if (PlayerData.LoadingSaveVersion >= 29)
        {
            count = br.ReadInt32();
            if (count >= MAX_FIGHT_TEAM_LEAGUE_HISTORIES || count < 0)
            {
                throw new System.ArgumentException("Num entries for fight team league histories is too large or negative, save data is misaligned!");
            }
            for (int i = 0; i < count; ++i)
            {
                FightTeamLeagueHistory history = new FightTeamLeagueHistory();
                history.Load(ref br);
                m_FightTeamLeagueResults.Add(history);
            }
        }
    }
    #endregion

    #region DORMS
    /// <summary>
    /// This function addresses a bug/behavior of when players change dorm levels down from a higher level the amount of prospects does not shrink until next month because it's generate new and check for extras, I was going to bandaid fix this, but now I'm thinking it is better to fix it at the root
    /// </summary>
    public void RemoveExtraDormProspects()
    {
        // Keeps the first dorm prospects in list order, up to the capacity of the dorm level read
        // from PlayerData, and removes the rest of the dorm prospects from both lists. For
        // example, with a capacity of 1 and dorm entries at indices 0, 2 and 3, the entries at 2
        // and 3 are removed. With no dorm, every dorm prospect is removed.
        List<PlayerFighterInfo> fighters_to_remove = new List<PlayerFighterInfo>();
        List<ProspectInfo> info_to_remove = new List<ProspectInfo>();

        Dorm dorm = BalanceDatabase.DormLevels.GetDormLevel(PlayerData.DormLevel);

        int running_dorm_count = 0;
        int max_dorm_prospects = dorm != null ? dorm.NumberOfFighters : 0;

        for(int i = 0; i < m_ProspectInfo.Count; ++i)
        {
            if(m_ProspectInfo[i].IsDormProspect)
            {
                running_dorm_count++;

                //mark this fighter for removal, since we've hit the max with the currently set dorms
                if(running_dorm_count > max_dorm_prospects)
                {
                    fighters_to_remove.Add(m_CurrentProspects[i]);
                    info_to_remove.Add(m_ProspectInfo[i]);
                }
            }
        }

        //safely remove by keeping a list of fighters to be removed outside of iteration to avoid list invalidation or endless erroring
        for (int i = 0; i < fighters_to_remove.Count; ++i)
        {
            // Removal is by object, so the two lists are cut in the same order and stay paired.
            m_CurrentProspects.Remove(fighters_to_remove[i]);
            m_ProspectInfo.Remove(info_to_remove[i]);        
        }
    }
    #endregion

    #region GYM EQUIPMENT
    /// <summary>
    /// Updates the container size to reflect the gym size requiring
    /// container to be the specified size. If the list is the wrong size
    /// it will correct itself to be that size while maintaining any data 
    /// already entered so as to not lose data
    /// </summary>
    void UpdateGymEquipmentListSize()
    {
        // Rebuilds the list only when the slot count differs from the gym level's. For example, 4
        // slots with [5, 7] gives [5, 7, 0, 0], and 1 slot gives [5]. A missing gym level leaves
        // the list as it is.
        GymLevel gl = BalanceDatabase.GymLevels.GetGymLevel(m_GymLevel);
        if(gl != null && gl.NumberOfGymEquipmentSlots != m_GymEquipment.Count)
        {
            // A list built with a capacity argument reports exactly that capacity, so the fill
            // loop below adds one 0 per slot.
            List<int> new_list = new List<int>(gl.NumberOfGymEquipmentSlots);

            for(int i = 0; i < new_list.Capacity; ++i)
            {
                new_list.Add(0);
            }

            for (int i = 0; i < m_GymEquipment.Count && i < new_list.Count; ++i)
            {
                new_list[i] = m_GymEquipment[i];
            }

            m_GymEquipment = new_list;
        }
    }
    #endregion

    #region FIGHTER HISTORY
    /// <summary>
    /// Collects every month of results for the fighter across all league histories, tags each with
    /// whether a title fight happened that month, and sorts newest first by year, then month.
    /// Entries for the same month compare equal, and List.Sort is not stable, so their order among
    /// themselves is not fixed.
    /// </summary>
    public List<FighterHistoryEntry> GetHistoryForFighter(uint fighterID)
    {
        List<FighterHistoryEntry> results = new List<FighterHistoryEntry>();

        //get the history data
        for(int i = 0; i < m_FightTeamLeagueResults.Count; ++i)
        {
            FightTeamLeagueHistory history = m_FightTeamLeagueResults[i];
            if(history != null)
            {
                List<FightResultsForMonth> fights = history.GetFightsForFighter(fighterID);
                if (fights.Count > 0)
                {
                    for (int j = 0; j < fights.Count; ++j)
                    {
                        FightResultsForMonth month = fights[j];
                        if (month != null)
                        {
                            results.Add(new FighterHistoryEntry(history.LeagueID, month, WasFightATitleFight(fighterID, month)));
                        }
                    }
                }
            }
        }

        //sort by date, sorting manually
        results.Sort(delegate (FighterHistoryEntry x, FighterHistoryEntry y)
        {
            if (x.Year != y.Year)
            {
                return y.Year.CompareTo(x.Year);                    //because we're sorting descending rotate x and y here to invert the normal order
            }
            if (x.Month != y.Month)
            {
                return y.Month.CompareTo(x.Month);                  //because we're sorting descending rotate x and y here to invert the normal order
            }
            return 0;
        });

        return results;
    }
    /// <summary>
    /// Matches title fights by month and year only, so any title fight in the same month as the
    /// results counts. Fighters that PlayerData can't find return false.
    /// </summary>
    bool WasFightATitleFight(uint fighterID, FightResultsForMonth month)
    {
        PlayerFighterInfo fighter = PlayerData.GetFighter(fighterID);
        if(fighter != null)
        {
            for(int i = 0; i < fighter.History.TitleFights.Count; ++i)
            {
                TitleFightResult r = fighter.History.TitleFights[i];
                if (r != null && r.Month == month.Month && r.Year == month.Year)
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion
}
