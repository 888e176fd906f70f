/*
 * Wraps one Fighter with what the gym tracks about them: the gym's cut, the league contract and
 * its perks, the sponsor deal, happiness, popularity, injury and ban timers, tier unlocks and a
 * career goal. The constructor rolls a per-fighter pay-cut offset, a retiral age and a goal, but
 * leaves every tier flag false until SetupTierUnlocks fills them from the fighter's level. Most
 * rules take tuning values from BalanceDatabase and report changes through PlayerData, and Rank is
 * looked up in PlayerData for the current league. Save and Load share one fixed field order.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// A fighter on the player's roster (or a prospect): the Fighter plus the gym's contract, league contract,
// sponsor, happiness, popularity, injuries, bans, history and career goal.
[System.Serializable]
public class PlayerFighterInfo
{
	/// <summary>
	/// Recorded by UpdateRankForTracking in place of rank 0 while the league and weight class also
	/// have an interim champion, so rank reports can tell the two apart.
	/// </summary>
	public const int INTERIM_CHAMP_RANK = -2;

	private const int MAX_TIERS = 5;
	private const int MAX_PERKS = 20;
	/// <summary>
	/// Larger than any real rank, so the first rank seen in a contract period always replaces it.
	/// </summary>
	private const int NO_RANK = int.MaxValue;
	private const int DEFAULT_MAX_CONTRACT_PERCENTAGE = 40;
	private const int MAX_CONTRACT_PERCENTAGE_SPREAD = 5;			// fighters differ by up to this many points in the gym cut they accept

	private Fighter				m_Fighter;
	/// <summary>
	/// The gym's cut of this fighter's purse in whole percent, checked against
	/// MaxContractPercentage.
	/// </summary>
	private int					m_ContractPercentage;
	/// <summary>
	/// Per-fighter offset from -5 to 5, added to the tier's maximum cut; it is rolled once and then
	/// saved.
	/// </summary>
	private int					m_ContractPercentageAddition;
	private int					m_CurrentLeague;
	private int					m_NumLeagueFightsRemaining;
	private int					m_UnderCardPay;
	private int					m_MainCardPay;
	private int					m_MainEventPay;
	/// <summary>
	/// Perk IDs that are resolved through BalanceDatabase.Perks; each signing replaces this list
	/// with a copy of the offer's perks.
	/// </summary>
	private List<int>			m_Perks = new List<int>();
	private bool				m_IsFirstContractNegotiation = true;
	/// <summary>
	/// The best (numerically lowest) non-negative rank since the last signing.
	/// </summary>
	private int					m_HighestRankDuringContractPeriod = NO_RANK;
	/// <summary>
	/// The last rank that was reported in a rank-change report; -1 until the first update or league
	/// change.
	/// </summary>
	private int					m_LastTrackedRank = -1;
	private int					m_Sponsor;
	private int					m_NumSponsorFightsRemaining;
	private float				m_Popularity = 0.5f;
	private RelationshipTracking m_RelationshipTracking = new RelationshipTracking();
	private int					m_MonthsOfInjuryRemaining;
	private bool				m_ReturningFromInjury;
	private int					m_FightsCantBeInjured;
	private int					m_DrugBanTimeRemaining;
	private int					m_FailedDrugTests;
	private int					m_MissedWeight;
	private int					m_MonthsToNextFightOffer;
	private uint				m_LastOpponentID;
	private bool				m_WonLastFight = true;
	private int					m_RetiralAge;
	private float				m_PercentReductionInTrainingEffectivenessThisMonth;
	private string				m_CustomNickname = string.Empty;
	private FighterHistory		m_History = new FighterHistory();
	private FighterCareerGoal	m_CareerGoal = new FighterCareerGoal();
	private bool[]				m_UnlockedTiers = new bool[MAX_TIERS];

	public PlayerFighterInfo() { }

	/// <summary>
	/// Needs a non-null fighter, because the tier lookup reads its level. If that tier has no
	/// balance data, the retiral age stays 0.
	/// </summary>
	public PlayerFighterInfo( Fighter fighter, int contract_percentage )
	{
		m_Fighter = fighter;
		m_ContractPercentage = contract_percentage;
		m_CurrentLeague = BalanceDatabase.GetLocalLeagueID();
		// Random.Range on ints excludes its maximum, hence the +1.
		m_ContractPercentageAddition = Random.Range( -MAX_CONTRACT_PERCENTAGE_SPREAD, MAX_CONTRACT_PERCENTAGE_SPREAD + 1 );

		TierBalanceData tier_balance = BalanceDatabase.TierBalance.GetTierBalanceData( GetFighterTier() );
		if( tier_balance != null )
		{
			// The tier's inclusive age range plus a random extra of 0 up to the configured offset;
			// e.g. a range of 32–36 with an offset of 3 gives 32 to 39.
			m_RetiralAge = Random.Range( tier_balance.MinRetiralAge, tier_balance.MaxRetiralAge + 1 ) + Random.Range( 0, BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.RETIRAL_AGE_RANDOM_START_OFFSET, 0 ) + 1 );
		}

		m_CareerGoal.GenerateCareerGoal();
	}

	// The highest tier whose level this fighter has reached
	private int GetFighterTier()
	{
		int tier = 0;
		int level = m_Fighter.Level;
		// Tier 0 needs no level. The loop never stops early, so the last tier whose Level is met
		// wins, and tiers without data are skipped; e.g. tier levels 5, 10, 20, 30 and fighter
		// level 12 give tier 2.
		for( int i = 1; i < MAX_TIERS; ++i )
		{
			TierBalanceData tier_balance = BalanceDatabase.TierBalance.GetTierBalanceData( i );
			if( tier_balance != null && level >= tier_balance.Level )
			{
				tier = i;
			}
		}
		return tier;
	}

	private int CurrentTier
	{
		// A negative tier from the league table becomes 0, so the value can safely index tier data
		// and flags.
		get { return Mathf.Max( 0, BalanceDatabase.FightLeagues.GetTierForLeague( m_CurrentLeague ) ); }
	}

	#region TIERS
	/// <summary>
	/// Rewrites every flag: tiers 0 and 1 are always open, plus each tier up to the fighter's own;
	/// e.g. fighter tier 3 opens 0–3 and closes 4.
	/// </summary>
	public void SetupTierUnlocks()
	{
		int fighter_tier = GetFighterTier();
		for( int i = 0; i < MAX_TIERS; ++i )
		{
			m_UnlockedTiers[i] = i <= 1 || i <= fighter_tier;
		}
	}

	public bool HasUnlockedTier( int tier )
	{
		return tier >= 0 && tier < MAX_TIERS && m_UnlockedTiers[tier];
	}

	// A win in a tier opens the next one up
	public void RecordWinForTier()
	{
		// This only ever opens a tier; at the top tier there is no next one, so nothing changes.
		int next_tier = CurrentTier + 1;
		if( next_tier < MAX_TIERS )
		{
			m_UnlockedTiers[next_tier] = true;
		}
	}
	#endregion

	#region LEAGUE CONTRACT
	/// <summary>
	/// Changing league moves the fighter in PlayerData, reports the move, clears the league record,
	/// shifts happiness by tier direction, opens the new tier and resets the rank baseline.
	/// Reputation, pay, fight count and perks apply on every signing, including a re-sign with the
	/// same league.
	/// </summary>
	public void SetLeague( int league_id, LeagueContractOffer offer )
	{
		int old_league = m_CurrentLeague;
		if( old_league != league_id )
		{
			// Read before m_CurrentLeague changes, since CurrentTier is derived from it.
			int old_tier = CurrentTier;

			// Called while m_CurrentLeague still holds the old league; both IDs are passed
			// explicitly.
			PlayerData.MovePlayerFighterToLeague( this, league_id, old_league );
			m_CurrentLeague = league_id;

			PlayerData.AddFighterReport( m_Fighter.ID, new FRLeagueChange( old_league, league_id ) );
			m_History.ResetLeagueRecord();

			int new_tier = CurrentTier;
			if( new_tier > old_tier )
			{
				ModifyHappiness( BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.HAPPINESS_TIER_UP, 0.2f ) );
			}
			else if( new_tier < old_tier )
			{
				ModifyHappiness( BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.HAPPINESS_TIER_DOWN, -0.2f ) );
			}

			m_UnlockedTiers[new_tier] = true;
			PlayerData.ObjectivesUnlockedTier( new_tier );

			// Rank now reads the new league, so this becomes the baseline and the switch is not
			// later reported as a rank change.
			m_LastTrackedRank = Rank;
		}

		PlayerData.ModifyLeagueReputation( league_id, BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.LEAGUE_REP_SIGN_CONTRACT, 0.05f ) );

		m_UnderCardPay = offer.UnderCardPay;
		m_MainCardPay = offer.MainCardPay;
		m_MainEventPay = offer.MainEventPay;
		m_NumLeagueFightsRemaining = offer.NumFights;
		// A copy, so RemovePerk never alters the offer's list.
		m_Perks = new List<int>( offer.Perks );

		m_IsFirstContractNegotiation = false;
		m_HighestRankDuringContractPeriod = NO_RANK;
	}

	public void DecrementNumLeagueFightsReamining()
	{
		if( m_NumLeagueFightsRemaining > 0 )
		{
			--m_NumLeagueFightsRemaining;
		}
	}

	/// <summary>
	/// Any placement other than main card or main event pays the under-card rate.
	/// </summary>
	public int GetShowFee( ECardPlacement placement )
	{
		switch( placement )
		{
		case ECardPlacement.MainCard:
			return m_MainCardPay;
		case ECardPlacement.MainEvent:
			return m_MainEventPay;
		}
		return m_UnderCardPay;
	}

	// Show money and win money: a win doubles the purse
	public int GetWinFee( ECardPlacement placement )
	{
		return GetShowFee( placement );
	}

	public bool HasPerk( EPerk perk_type )
	{
		return FindPerk( perk_type ) != -1;
	}

	public void RemovePerk( EPerk perk_type )
	{
		int index = FindPerk( perk_type );
		if( index != -1 )
		{
			m_Perks.RemoveAt( index );
		}
	}

	/// <summary>
	/// Stored IDs without perk data are skipped. Only the first match is returned, so RemovePerk
	/// drops one entry per call.
	/// </summary>
	private int FindPerk( EPerk perk_type )
	{
		for( int i = 0; i < m_Perks.Count; ++i )
		{
			Perk perk = BalanceDatabase.Perks.GetPerk( m_Perks[i] );
			if( perk != null && perk.PerkType == perk_type )
			{
				return i;
			}
		}
		return -1;
	}

	public void UpdateRankForTracking()
	{
		int rank = Rank;
		int tracked_rank = rank;
		// Rank 0 is tracked as INTERIM_CHAMP_RANK while an interim champion exists, so gaining or
		// losing that status is reported even though Rank stays 0.
		if( rank == 0 && PlayerData.DoesLeagueHaveInterimChampion( m_CurrentLeague, m_Fighter.WeightClass ) )
		{
			tracked_rank = INTERIM_CHAMP_RANK;
		}

		if( tracked_rank != m_LastTrackedRank )
		{
			PlayerData.AddFighterReport( m_Fighter.ID, new FRRankChange( m_LastTrackedRank, tracked_rank ) );
			m_LastTrackedRank = tracked_rank;
		}

		// Lower is better and negative ranks are ignored; e.g. ranks 7, 4 and 9 over a contract
		// leave 4.
		if( rank >= 0 && rank < m_HighestRankDuringContractPeriod )
		{
			m_HighestRankDuringContractPeriod = rank;
		}
	}

	/// <summary>
	/// Looked up fresh on every read, from the current league and the fighter's weight class.
	/// </summary>
	public int Rank { get { return PlayerData.GetRank( m_Fighter.ID, m_CurrentLeague, m_Fighter.WeightClass ); } }
	#endregion

	#region GYM CONTRACT
	// The gym's cut of the purse that this fighter will accept
	public int MaxContractPercentage
	{
		get
		{
			int max_percentage = DEFAULT_MAX_CONTRACT_PERCENTAGE;
			TierBalanceData tier_balance = BalanceDatabase.TierBalance.GetTierBalanceData( CurrentTier );
			if( tier_balance != null )
			{
				// The tier's fraction is converted to percent and rounded up, the per-fighter
				// offset is added, and the result is clamped to 1–100; e.g. 0.25 gives 25, and an
				// offset of -3 makes it 22.
				max_percentage = Mathf.CeilToInt( tier_balance.MaxFighterPayPercentage * 100.0f );
			}
			return Mathf.Clamp( max_percentage + m_ContractPercentageAddition, 1, 100 );
		}
	}

	/// <summary>
	/// Only computes the happiness change; the caller decides whether to apply it.
	/// </summary>
	public bool IsHappyWithContractPercentage( out float happiness_change )
	{
		int over = m_ContractPercentage - MaxContractPercentage;
		if( over <= 0 )
		{
			happiness_change = 0.0f;
			return true;
		}

		// One hundredth of happiness per point over the limit; e.g. a 30% cut against a 22%
		// maximum gives -0.08.
		happiness_change = -over * 0.01f;
		return false;
	}
	#endregion

	#region SPONSOR
	public void SetSponsor( int sponsor_id, int num_fights )
	{
		m_Sponsor = sponsor_id;
		m_NumSponsorFightsRemaining = num_fights;
		// The boost is added on every call; the Popularity setter keeps the total within 0–1.
		Popularity += BalanceDatabase.Sponsors.GetPopularityBoost( sponsor_id, m_CurrentLeague );
	}

	public void DecrementNumSponsorFightsRemaining()
	{
		if( m_NumSponsorFightsRemaining > 0 )
		{
			--m_NumSponsorFightsRemaining;
			// Counting down to zero ends the deal by clearing the sponsor ID, and 0 means no
			// sponsor.
			if( m_NumSponsorFightsRemaining == 0 )
			{
				m_Sponsor = 0;
			}
		}
	}

	public int GetSponsorID() { return m_Sponsor; }

	public string GetSponsorName() { return BalanceDatabase.Sponsors.GetSponsorName( m_Sponsor ); }

	public int GetSponsorPay( ECardPlacement placement )
	{
		if( m_Sponsor == 0 )
		{
			return 0;
		}
		return BalanceDatabase.Sponsors.GetSponsorPay( m_Sponsor, m_CurrentLeague, placement );
	}
	#endregion

	#region MONTHLY UPDATE
	/// <summary>
	/// Monthly tick: each injured month costs happiness. When the count reaches 0, the fighter is
	/// flagged as returning, which keeps CanTakeFights false until another piece of code clears the
	/// flag.
	/// </summary>
	public void UpdateInjuryTimeRemaining()
	{
		if( m_MonthsOfInjuryRemaining > 0 )
		{
			--m_MonthsOfInjuryRemaining;
			ModifyHappiness( BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.HAPPINESS_MONTH_INJURED, -0.1f ) );

			if( m_MonthsOfInjuryRemaining == 0 )
			{
				m_ReturningFromInjury = true;
				PlayerData.AddInjuryHealedReport( m_Fighter.ID );
			}
		}
	}

	public void UpdateDrugBanRemaining()
	{
		if( m_DrugBanTimeRemaining > 0 )
		{
			--m_DrugBanTimeRemaining;
		}
	}
	#endregion

	#region HAPPINESS AND POPULARITY
	// Each tenth of happiness counts as one interaction with the gym
	public void ModifyHappiness( float delta )
	{
		if( !MathExtensions.AlmostEquals( delta, 0.0f ) )
		{
			// The size is rounded to tenths with a floor of one interaction; e.g. -0.2 records two
			// unhappy interactions and +0.04 still records one happy one. Near-zero deltas record
			// nothing.
			int interactions = Mathf.Max( 1, Mathf.RoundToInt( Mathf.Abs( delta ) * 10.0f ) );
			for( int i = 0; i < interactions; ++i )
			{
				m_RelationshipTracking.RecordRelationshipInteraction( delta > 0.0f );
			}
		}
	}

	public float Happiness { get { return m_RelationshipTracking.Happiness; } }
	public int HappinessForUI { get { return m_RelationshipTracking.HappinessForUI; } }
	public RelationshipTracking RelationshipTracking { get { return m_RelationshipTracking; } }

	public float Popularity
	{
		get { return m_Popularity; }
		set { m_Popularity = Mathf.Clamp01( value ); }
	}
	/// <summary>
	/// Whole percent, rounded down; the Popularity career goal measures progress on this 0–100
	/// scale.
	/// </summary>
	public int PopularityForUI { get { return Mathf.FloorToInt( m_Popularity * 100.0f ); } }
	#endregion

	#region CAREER GOAL
	/// <summary>
	/// These goals count progress against Target1, and only these can be completed by
	/// CheckCareerGoalsStats.
	/// </summary>
	public bool DoesCareerGoalHavePercentage()
	{
		switch( m_CareerGoal.CareerGoal )
		{
		case ECareerGoals.WinStreak:
		case ECareerGoals.NumWins:
		case ECareerGoals.Knockouts:
		case ECareerGoals.Submissions:
		case ECareerGoals.Popularity:
			return true;
		}
		return false;
	}

	private int GetCareerGoalProgress()
	{
		switch( m_CareerGoal.CareerGoal )
		{
		case ECareerGoals.WinStreak:
			return m_History.WinningStreak ? m_History.CurrentStreak : 0;
		case ECareerGoals.NumWins:
			return m_Fighter.Record.Wins;
		case ECareerGoals.Knockouts:
			// Both knockout and stoppage wins count toward this goal.
			return m_History.GetNumWinsByType( EFightResult.Knockout ) + m_History.GetNumWinsByType( EFightResult.Stoppage );
		case ECareerGoals.Submissions:
			return m_History.GetNumWinsByType( EFightResult.Unknown );		// third result type: the submission finish
		case ECareerGoals.Popularity:
			return PopularityForUI;
		}
		return 0;
	}

	public float GetProgessPercentage()
	{
		if( m_CareerGoal.Target1 <= 0 )
		{
			return 1.0f;
		}
		// A non-positive target counts as complete and avoids a divide by zero; e.g. 3 of 5 wins
		// gives 0.6, and 7 of 5 clamps to 1.
		return Mathf.Clamp01( (float)GetCareerGoalProgress() / m_CareerGoal.Target1 );
	}

	public bool IsCareerGoalStilAchieveable()
	{
		// RetireWithNumLosses stays achievable while losses are within Target2; ECareerGoals.Max
		// means no goal and gives false; every other goal gives true.
		if( m_CareerGoal.CareerGoal == ECareerGoals.RetireWithNumLosses )
		{
			return m_Fighter.Record.Losses <= m_CareerGoal.Target2;
		}
		return m_CareerGoal.CareerGoal != ECareerGoals.Max;
	}

	public void CheckCareerGoalsStats()
	{
		// The Achieved flag stops rewards from being granted twice.
		if( !m_CareerGoal.Achieved && DoesCareerGoalHavePercentage() && GetCareerGoalProgress() >= m_CareerGoal.Target1 )
		{
			AchieveCareerGoal();
		}
	}

	public void CheckCareerGoalWonTitle( int league_id )
	{
		if( !m_CareerGoal.Achieved && m_CareerGoal.CareerGoal == ECareerGoals.WinBeltInLeague && m_CareerGoal.Target1 == league_id )
		{
			AchieveCareerGoal();
		}
	}

	public void CheckRetiralCareerGoal()
	{
		// Target1 is the minimum number of wins and Target2 the maximum number of losses at
		// retirement.
		if( !m_CareerGoal.Achieved && m_CareerGoal.CareerGoal == ECareerGoals.RetireWithNumLosses &&
			m_Fighter.Record.Wins >= m_CareerGoal.Target1 && m_Fighter.Record.Losses <= m_CareerGoal.Target2 )
		{
			AchieveCareerGoal();
		}
	}

	private void AchieveCareerGoal()
	{
		// Set first, so a goal with no balance data is still marked achieved, just without
		// rewards.
		m_CareerGoal.Achieved = true;

		CareerGoal goal = BalanceDatabase.CareerGoals.GetCareerGoal( m_CareerGoal.CareerGoalIndex );
		if( goal != null )
		{
			ModifyHappiness( goal.HappinessBoost );
			Popularity += goal.PopularityBoost;

			if( m_Fighter.Stats != null )
			{
				for( int i = 0; i < (int)EFighterStats.MAX; ++i )
				{
					m_Fighter.Stats.ImproveStat( (EFighterStats)i, goal.StatBoost, 1.0f );
				}
			}

			PlayerData.ModifyGymReputation( goal.GymRep );
		}
	}

	public FighterCareerGoal CareerGoal { get { return m_CareerGoal; } }
	#endregion

	#region NAMES
	public string Nickname
	{
		get { return m_CustomNickname != string.Empty ? m_CustomNickname : m_Fighter.Nickname; }
		// Setting the fighter's own nickname stores an empty value, which clears the custom one.
		set { m_CustomNickname = ( value == m_Fighter.Nickname ) ? string.Empty : value; }
	}

	public string CustomNickname { get { return m_CustomNickname; } }

	public string Name { get { return m_Fighter.Name; } }

	public string NameFull
	{
		get { return I2.Loc.LocUtils.GetTermTranslationWithUntranslatedParameters( "FighterNameFormat", new List<string>{ m_Fighter.Forename, Nickname, m_Fighter.Surname } ); }
	}

	public string NickNameAndLast
	{
		get { return I2.Loc.LocUtils.GetTermTranslationWithUntranslatedParameters( "FighterNameNickNameSurnameFormat", new List<string>{ Nickname, m_Fighter.Surname } ); }
	}
	#endregion

	public bool IsFemaleFighter() { return m_Fighter.IsFemaleFighter(); }

	public float GetStat( EFighterStats stat ) { return m_Fighter.GetStat( stat ); }

	public Fighter Fighter { get { return m_Fighter; } }
	public FighterHistory History { get { return m_History; } }
	public int ContractPercentage { get { return m_ContractPercentage; } set { m_ContractPercentage = value; } }
	public int CurrentLeague { get { return m_CurrentLeague; } set { m_CurrentLeague = value; } }
	public int NumLeagueFightsRemaining { get { return m_NumLeagueFightsRemaining; } }
	public int UnderCardPay { get { return m_UnderCardPay; } }
	public int MainCardPay { get { return m_MainCardPay; } }
	public int MainEventPay { get { return m_MainEventPay; } }
	public bool IsFirstContractNegotiation { get { return m_IsFirstContractNegotiation; } }
	public int HighestRankDuringContractPeriod { get { return m_HighestRankDuringContractPeriod; } }
	public int Sponsor { get { return m_Sponsor; } }
	public int NumSponsorFightsRemaining { get { return m_NumSponsorFightsRemaining; } }
	public int MonthsOfInjuryRemaining { get { return m_MonthsOfInjuryRemaining; } set { m_MonthsOfInjuryRemaining = value; } }
	public bool ReturningFromInjury { get { return m_ReturningFromInjury; } set { m_ReturningFromInjury = value; } }
	/// <summary>
	/// Both the injury months and the returning flag must be clear.
	/// </summary>
	public bool CanTakeFights { get { return m_MonthsOfInjuryRemaining <= 0 && !m_ReturningFromInjury; } }
	public int FightsCantBeInjured { get { return m_FightsCantBeInjured; } set { m_FightsCantBeInjured = value; } }
	public bool CanBeInjured { get { return m_FightsCantBeInjured <= 0; } }
	public int DrugBanTimeRemaining { get { return m_DrugBanTimeRemaining; } set { m_DrugBanTimeRemaining = value; } }
	public bool DrugBanned { get { return m_DrugBanTimeRemaining > 0; } }
	public int FailedDrugTests { get { return m_FailedDrugTests; } set { m_FailedDrugTests = value; } }
	public int MissedWeight { get { return m_MissedWeight; } set { m_MissedWeight = value; } }
	public int MonthsToNextFightOffer { get { return m_MonthsToNextFightOffer; } set { m_MonthsToNextFightOffer = value; } }
	public uint LastOpponentID { get { return m_LastOpponentID; } set { m_LastOpponentID = value; } }
	public bool WonLastFight { get { return m_WonLastFight; } set { m_WonLastFight = value; } }
	public int RetiralAge { get { return m_RetiralAge; } set { m_RetiralAge = value; } }
	public float PercentReductionInTrainingEffectivenessThisMonth { get { return m_PercentReductionInTrainingEffectivenessThisMonth; } set { m_PercentReductionInTrainingEffectivenessThisMonth = value; } }

	#region SAVE LOAD
	/// <summary>
	/// Load reads the fields in this exact order, so adding or moving a field needs the same change
	/// in both; otherwise every later value is misread.
	/// </summary>
	public void Save( ref BinaryWriter bw )
	{
		m_Fighter.Save( ref bw );

		bw.Write( m_ContractPercentage );
		bw.Write( m_ContractPercentageAddition );
		bw.Write( m_CurrentLeague );
		bw.Write( m_NumLeagueFightsRemaining );
		bw.Write( m_UnderCardPay );
		bw.Write( m_MainCardPay );
		bw.Write( m_MainEventPay );

		bw.Write( m_Perks.Count );
		for( int i = 0; i < m_Perks.Count; ++i )
		{
			bw.Write( m_Perks[i] );
		}

		bw.Write( m_IsFirstContractNegotiation );
		bw.Write( m_HighestRankDuringContractPeriod );
		bw.Write( m_LastTrackedRank );
		bw.Write( m_Sponsor );
		bw.Write( m_NumSponsorFightsRemaining );
		bw.Write( m_Popularity );
		// Happiness is stored as its two interaction counts.
		bw.Write( m_RelationshipTracking.HappyInteractions );
		bw.Write( m_RelationshipTracking.TotalInteractions );
		bw.Write( m_MonthsOfInjuryRemaining );
		bw.Write( m_ReturningFromInjury );
		bw.Write( m_FightsCantBeInjured );
		bw.Write( m_DrugBanTimeRemaining );
		bw.Write( m_FailedDrugTests );
		bw.Write( m_MissedWeight );
		bw.Write( m_MonthsToNextFightOffer );
		bw.Write( m_LastOpponentID );
		bw.Write( m_WonLastFight );
		bw.Write( m_RetiralAge );
		bw.Write( m_PercentReductionInTrainingEffectivenessThisMonth );
		bw.Write( m_CustomNickname );

		m_History.Save( ref bw );
		m_CareerGoal.Save( ref bw );

		// Length-prefixed; Load requires exactly MAX_TIERS entries.
		bw.Write( m_UnlockedTiers.Length );
		for( int i = 0; i < m_UnlockedTiers.Length; ++i )
		{
			bw.Write( m_UnlockedTiers[i] );
		}
	}

	public void Load( ref BinaryReader br )
	{
		m_Fighter = new Fighter();
		m_Fighter.Load( ref br );

		m_ContractPercentage = br.ReadInt32();
		m_ContractPercentageAddition = br.ReadInt32();
		m_CurrentLeague = br.ReadInt32();
		m_NumLeagueFightsRemaining = br.ReadInt32();
		m_UnderCardPay = br.ReadInt32();
		m_MainCardPay = br.ReadInt32();
		m_MainEventPay = br.ReadInt32();

		int count = br.ReadInt32();
		// A count outside 0..MAX_PERKS means the stream is out of step with Save, so loading stops
		// with an exception.
		if( count > MAX_PERKS || count < 0 )
		{
			throw new System.ArgumentException("Num entries for perks is too large or negative, save data is misaligned!");
		}
		m_Perks = new List<int>( count );
		for( int i = 0; i < count; ++i )
		{
			m_Perks.Add( br.ReadInt32() );
		}

		m_IsFirstContractNegotiation = br.ReadBoolean();
		m_HighestRankDuringContractPeriod = br.ReadInt32();
		m_LastTrackedRank = br.ReadInt32();
		m_Sponsor = br.ReadInt32();
		m_NumSponsorFightsRemaining = br.ReadInt32();
		m_Popularity = br.ReadSingle();
		m_RelationshipTracking = new RelationshipTracking();
		m_RelationshipTracking.HappyInteractions = br.ReadUInt32();
		m_RelationshipTracking.TotalInteractions = br.ReadUInt32();
		m_MonthsOfInjuryRemaining = br.ReadInt32();
		m_ReturningFromInjury = br.ReadBoolean();
		m_FightsCantBeInjured = br.ReadInt32();
		m_DrugBanTimeRemaining = br.ReadInt32();
		m_FailedDrugTests = br.ReadInt32();
		m_MissedWeight = br.ReadInt32();
		m_MonthsToNextFightOffer = br.ReadInt32();
		m_LastOpponentID = br.ReadUInt32();
		m_WonLastFight = br.ReadBoolean();
		m_RetiralAge = br.ReadInt32();
		m_PercentReductionInTrainingEffectivenessThisMonth = br.ReadSingle();
		m_CustomNickname = br.ReadString();

		m_History = new FighterHistory();
		m_History.Load( ref br );
		m_CareerGoal = new FighterCareerGoal();
		m_CareerGoal.Load( ref br );

		count = br.ReadInt32();
		// Values are read into the existing MAX_TIERS array, so the count must match exactly.
		if( count != MAX_TIERS )
		{
			throw new System.ArgumentException("Num entries for unlocked tiers is wrong, save data is misaligned!");
		}
		for( int i = 0; i < count; ++i )
		{
			m_UnlockedTiers[i] = br.ReadBoolean();
		}
	}
	#endregion
}
