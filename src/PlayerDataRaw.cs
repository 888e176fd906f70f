/*
 * Holds the entire saved game state: gym identity, calendar, bank balance and loan, the monthly
 * finance breakdown, the generated leagues, booked fights, retired opponents and viewed tutorials.
 * During a month, callers change it through the money, league and booking methods. EndOfMonth then
 * trains fighters, simulates league events, advances the date, charges costs and, at the year's
 * end, checks for bankruptcy. Save writes every field in a fixed order, and Load reads that order
 * back into fresh containers. Load throws on out-of-range counts and on leftover bytes, so a
 * misaligned file fails instead of loading half-read data.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The whole save game. PlayerData is the static front that forwards to it; PlayerData writes the save version before Save.
[System.Serializable]
public class PlayerDataRaw
{
	/// <summary>
	/// Start date of a new game. EndOfMonth wraps month MONTHS_IN_YEAR back to START_MONTH and
	/// moves the year on.
	/// </summary>
	const int START_MONTH					= 1;
	const int START_YEAR					= 2015;
	const int MONTHS_IN_YEAR				= 12;
	const int MAX_LEAGUE_FIGHTERS			= 49;			// LeagueFighterRankings refuses to load 50 or more
	/// <summary>
	/// The MAX_ limits below are exclusive bounds on the counts Load reads; for example, 50 leagues
	/// or 200 booked fights in a file throws. Only MAX_LEAGUE_FIGHTERS is also applied when leagues
	/// are filled.
	/// </summary>
	const int MAX_LEAGUES					= 50;
	const int MAX_RETIRED_FIGHTERS			= 5000;
	const int MAX_BOOKED_FIGHTS				= 200;
	const int MAX_FINANCE_ENTRIES			= 100;
	const int MAX_SCREEN_TUTORIALS			= 200;

	string						m_GymName = string.Empty;
	string						m_GymLocation = string.Empty;
	int							m_BankBalance;
	int							m_Month = START_MONTH;
	int							m_Year = START_YEAR;
	/// <summary>
	/// Next ID handed out by GetIDForGeneratedFighter. It starts at 1 and is saved, so IDs keep
	/// climbing after a reload.
	/// </summary>
	uint						m_NextFighterID = 1;
	int							m_LogoIndex = -1;

	bool						m_ScoutedThisMonth;
	bool						m_GameOver;
	bool						m_EasyMode;
	bool						m_MetricMeasurement;
	bool						m_SeenWeightClassesChangeQuery;
	int							m_LastUpdateNotesSaw;
	/// <summary>
	/// Months left before nudging is allowed again. EndOfMonth counts it down to 0, and CanNudge is
	/// true at 0 or below.
	/// </summary>
	int							m_MonthsCantNudge;

	WeightClassSet				m_WeightClasses = new WeightClassSet();
	PlayerGymSettings			m_GymSettings = new PlayerGymSettings();
	/// <summary>
	/// Empty until GenerateFightersForOtherLeagues or Load fills it; until then GetLeague returns
	/// null for every ID.
	/// </summary>
	League[]					m_Leagues = new League[0];
	List<RetiredNonPlayerFighter> m_RetiredFighters = new List<RetiredNonPlayerFighter>();
	/// <summary>
	/// Null when there is no loan; Save writes a presence flag before it.
	/// </summary>
	Loan						m_Loan;
	EventManager				m_EventManager = new EventManager();
	Objectives					m_Objectives = new Objectives();
	List<BoutAgreement>			m_BookedFights = new List<BoutAgreement>();
	List<OutgoingsInfo>			m_MonthlyOutgoings = new List<OutgoingsInfo>();
	List<IncomeInfo>			m_MonthlyIncome = new List<IncomeInfo>();
	List<int>					m_ScreenTutorialsViewed = new List<int>();

	public PlayerDataRaw()
	{
	}

	#region ACCESSORS
	public string GymName { get { return m_GymName; } set { m_GymName = value; } }
	public string GymLocation { get { return m_GymLocation; } set { m_GymLocation = value; } }
	/// <summary>
	/// m_GymLocation is passed by ref, so the region lookup may rewrite the stored location string.
	/// </summary>
	public int GymRegion { get { return BalanceDatabase.Regions.GetRegionForLocation( ref m_GymLocation ); } }
	public WeightClassSet WeightClasses { get { return m_WeightClasses; } set { m_WeightClasses = value; } }
	public int BankBalance { get { return m_BankBalance; } set { m_BankBalance = value; } }
	public PlayerGymSettings GymSettings { get { return m_GymSettings; } }

	public int MonthlyCosts { get { return m_GymSettings.GetTotalMonthlyCost(); } }
	public int MonthlyGymCost { get { return m_GymSettings.GetMonthlyCostForGym(); } }
	public int MonthlyCrossTraining { get { return m_GymSettings.GetMonthlyCostForCrossTraining(); } }
	public int MonthlyCoachingCost { get { return m_GymSettings.GetMonthlyCostForCoaches(); } }
	public int MonthlyDormCost { get { return m_GymSettings.GetMonthlyCostForDorms(); } }
	public List<OutgoingsInfo> MonthlyOutgoings { get { return m_MonthlyOutgoings; } }
	public List<IncomeInfo> MonthlyIncome { get { return m_MonthlyIncome; } }

	public int Month { get { return m_Month; } }
	public int Year { get { return m_Year; } }
	public LogoData Logo { get { return LogosManager.GetLogoFromIndex( m_LogoIndex ); } }
	public EventManager EventManager { get { return m_EventManager; } }
	public Objectives Objectives { get { return m_Objectives; } }
	public League[] Leagues { get { return m_Leagues; } }
	public Loan Loan { get { return m_Loan; } }
	public List<BoutAgreement> BookedFights { get { return m_BookedFights; } }

	public bool ScoutedThisMonth { get { return m_ScoutedThisMonth; } set { m_ScoutedThisMonth = value; } }
	public bool GameOver { get { return m_GameOver; } set { m_GameOver = value; } }
	public bool EasyMode { get { return m_EasyMode; } set { m_EasyMode = value; } }
	public bool MetricMeasurement { get { return m_MetricMeasurement; } set { m_MetricMeasurement = value; } }
	public bool SeenWeightClassesChangeQuery { get { return m_SeenWeightClassesChangeQuery; } set { m_SeenWeightClassesChangeQuery = value; } }
	public int LastUpdateNotesSaw { get { return m_LastUpdateNotesSaw; } set { m_LastUpdateNotesSaw = value; } }
	/// <summary>
	/// True while the last update notes seen are older than the current save version, e.g. 3 seen
	/// against version 4.
	/// </summary>
	public bool NeedsToShowUpdateNotes { get { return m_LastUpdateNotesSaw < PlayerData.GetSaveVersion(); } }
	public bool CanNudge { get { return m_MonthsCantNudge <= 0; } }
	#endregion

	public void SetMonthsCantNudgeFor( int months )
	{
		m_MonthsCantNudge = months;
	}

	public uint GetIDForGeneratedFighter()
	{
		// Post-increment: the first call returns 1 and leaves 2 for the next.
		return m_NextFighterID++;
	}

	#region MONEY
	public void Spend( EOutgoingsReason reason, int amount )
	{
		// The amount is deducted at once and folded into one entry per reason. Example: Spend(r,
		// 100) then Spend(r, 50) leaves a single entry of 150 and a balance 150 lower. The balance
		// may go negative; bankruptcy is judged only at year end.
		m_BankBalance -= amount;

		OutgoingsInfo info = m_MonthlyOutgoings.Find( item => item.m_Reason == reason );
		if( info != null )
		{
			info.m_Cost += amount;
		}
		else
		{
			m_MonthlyOutgoings.Add( new OutgoingsInfo( reason, amount ) );
		}
	}

	public void Earn( EIncomeReason reason, int amount )
	{
		// Mirrors Spend for income; IncomeInfo keeps its running total in a field also named
		// m_Cost.
		m_BankBalance += amount;

		IncomeInfo info = m_MonthlyIncome.Find( item => item.m_Reason == reason );
		if( info != null )
		{
			info.m_Cost += amount;
		}
		else
		{
			m_MonthlyIncome.Add( new IncomeInfo( reason, amount ) );
		}
	}

	public void TakeOutLoan( int loan_amount, int monthly_payment )
	{
		// Replaces any existing loan rather than adding to it.
		m_Loan = new Loan( loan_amount, monthly_payment );
		m_BankBalance += loan_amount;

		// The game over screen's loan: back above the bankruptcy limit, the gym carries on
		if( m_BankBalance >= BalanceDatabase.GetMiscBalanceInt( -14777480, -10000 ) )
		{
			// Clearing the flag lets the game continue. A loan that still leaves the balance below
			// the limit keeps GameOver set.
			m_GameOver = false;
		}
	}

	// Months left until the bank balance is checked against the bankruptcy limit at the end of December
	int MonthsUntilYearEnd()
	{
		// Counts the current month too: in October (10) this gives 12 - 10 + 1 = 3, and in
		// December it gives 1.
		return MONTHS_IN_YEAR - m_Month + 1;
	}

	public bool ShouldWarnAboutImpendingGameOver()
	{
		int months_left = MonthsUntilYearEnd();
		// Warns only inside the last few months of the year; with the default of 3, that means
		// October to December.
		if( months_left > BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.MONTHS_BEFORE_END_OF_YEAR_TO_WARN_OF_ENDING, 3 ) )
		{
			return false;
		}

		// Projects the year-end balance from the remaining months' running costs plus the
		// guaranteed show money. Example: a balance of 5000, 3 months at 4000 and 2000 of show
		// money give 5000 - 12000 + 2000 = -5000, which is then compared with the bankruptcy
		// limit.
		int projected = m_BankBalance - months_left * MonthlyCosts + CalculateMinimumBoutProfitsUntilYearEnd();
		return projected < BalanceDatabase.GetMiscBalanceInt( -14777480, -10000 );
	}

	// The show money of every fight booked before the year ends (win money is not certain)
	public int CalculateMinimumBoutProfitsUntilYearEnd()
	{
		int total = 0;
		for( int i = 0; i < m_BookedFights.Count; ++i )
		{
			BoutAgreement bout = m_BookedFights[i];
			// Bouts are selected by year alone. A bout whose fighter is no longer in the gym adds
			// nothing.
			if( bout.DateYear == m_Year )
			{
				PlayerFighterInfo fighter = m_GymSettings.Fighters.Find( item => item.Fighter.ID == bout.PlayersFighterID );
				if( fighter != null )
				{
					// The show fee depends on where the bout sits on the card.
					total += fighter.GetShowFee( bout.CardPlacement );
				}
			}
		}
		return total;
	}
	#endregion

	#region SCREEN TUTORIALS
	public void SaveScreenTutorialViewed( int term_key )
	{
		// Keeps each key once, so seeing a tutorial twice changes nothing.
		if( !m_ScreenTutorialsViewed.Contains( term_key ) )
		{
			m_ScreenTutorialsViewed.Add( term_key );
		}
	}

	public bool HasSeenScreenTutorial( int term_key )
	{
		return m_ScreenTutorialsViewed.Contains( term_key );
	}
	#endregion

	#region LEAGUES
	public void GenerateFightersForOtherLeagues()
	{
		int local_league = BalanceDatabase.GetLocalLeagueID();
		// Draw and no-contest chances come from balance data, with 0.05 and 0.02 passed as
		// defaults.
		float draw_chance = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.RECORD_DRAW_CHANCE, 0.05f );
		float nc_chance = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.RECORD_NO_CONTEST_CHANCE, 0.02f );

		List<KeyValuePair<int, FightLeague>> fight_leagues = new List<KeyValuePair<int, FightLeague>>( BalanceDatabase.FightLeagues.Leagues );
		// Sorting by tier, then by sort order, fixes the order of m_Leagues, and with it the order
		// in which leagues are simulated and saved.
		fight_leagues.Sort( delegate( KeyValuePair<int, FightLeague> a, KeyValuePair<int, FightLeague> b )
		{
			if( a.Value.Tier != b.Value.Tier )
			{
				return a.Value.Tier.CompareTo( b.Value.Tier );
			}
			return a.Value.SortOrder.CompareTo( b.Value.SortOrder );
		});

		// The local league is kept too (its event fights are shown with the others), its opponents are made up for each fight
		m_Leagues = new League[fight_leagues.Count];
		for( int i = 0; i < fight_leagues.Count; ++i )
		{
			int league_id = fight_leagues[i].Key;
			FightLeague fight_league = fight_leagues[i].Value;

			League league = new League( league_id );
			league.SetUpWeightClassess( m_WeightClasses );

			for( int w = 0; w < m_WeightClasses.Count; ++w )
			{
				List<Fighter> fighters = new List<Fighter>();
				if( league_id != local_league )
				{
					// Caps each division at MAX_LEAGUE_FIGHTERS; a league asking for 60 fighters
					// gets 49.
					int num_fighters = Mathf.Min( fight_league.NumFighters, MAX_LEAGUE_FIGHTERS );
					for( int f = 0; f < num_fighters; ++f )
					{
						fighters.Add( GenerateLeagueFighter( fight_league.Tier, m_WeightClasses[w], draw_chance, nc_chance ) );
					}
				}
				// Called for every weight class, with an empty list for the local league, so every
				// League has all its divisions set up.
				league.SetUpLeagueWithFighters( ref fighters, m_WeightClasses[w] );
			}

			m_Leagues[i] = league;
		}
	}

	Fighter GenerateLeagueFighter( int tier, WeightClassEnums weight_class, float draw_chance, float nc_chance )
	{
		Fighter fighter = FighterGeneration.GenerateNonPlayerFighter( tier, weight_class, draw_chance, nc_chance );
		// The generated fighter gets its own ID here, before it joins a league.
		fighter.GenerateID();
		return fighter;
	}

	// Puts a new fighter at the bottom of a league to keep its numbers up after one leaves
	void AddReplacementFighter( League league, WeightClassEnums weight_class )
	{
		int tier = BalanceDatabase.FightLeagues.GetTierForLeague( league.FightLeagueID );
		float draw_chance = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.RECORD_DRAW_CHANCE, 0.05f );
		float nc_chance = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.RECORD_NO_CONTEST_CHANCE, 0.02f );

		league.AddFighter( GenerateLeagueFighter( tier, weight_class, draw_chance, nc_chance ), weight_class );
	}

	public League GetLeague( int id )
	{
		// Linear search returning the first match, or null when no league has that ID. Every
		// caller in this class checks for null.
		for( int i = 0; i < m_Leagues.Length; ++i )
		{
			if( m_Leagues[i].FightLeagueID == id )
			{
				return m_Leagues[i];
			}
		}
		return null;
	}

	public float GetLeagueReputation( int league_id )
	{
		League league = GetLeague( league_id );
		// An unknown league reads as reputation 0.
		return league != null ? league.Reputation : 0.0f;
	}

	public void AdjustLeagueReputation( int league_id, float delta )
	{
		League league = GetLeague( league_id );
		if( league != null )
		{
			// Kept within 0..1: 0.9 + 0.3 gives 1.0, and 0.1 - 0.3 gives 0.0.
			league.Reputation = Mathf.Clamp( league.Reputation + delta, 0.0f, 1.0f );
		}
	}

	public Fighter GetNonPlayerFighter( uint fighter_id, int league_id, WeightClassEnums weight_class )
	{
		League league = GetLeague( league_id );
		return league != null ? league.GetFighter( fighter_id, weight_class ) : null;
	}

	public void MovePlayerFighterToLeague( PlayerFighterInfo fighter, int new_league, int old_league )
	{
		uint id = fighter.Fighter.ID;
		WeightClassEnums weight_class = fighter.Fighter.WeightClass;

		League old_l = GetLeague( old_league );
		// A replacement is added only when the fighter was actually removed from the old division.
		if( old_l != null && old_l.RemoveFighter( id, weight_class ) )
		{
			AddReplacementFighter( old_l, weight_class );
		}

		// Local fights have no rankings, the opponents are made up on the night
		League new_l = GetLeague( new_league );
		// Skipped for the local league, and when the fighter already holds a rank in the new
		// division, so a repeated call adds nothing.
		if( new_l != null && new_league != BalanceDatabase.GetLocalLeagueID() && new_l.GetRank( id, weight_class ) == -1 )
		{
			// Makes room by dropping the lowest-ranked non-player fighters until the division is
			// below its cap. If none can be dropped, the loop ends and the fighter is still added.
			// Dropped fighters go through StoreRetiredNonPlayerFighter.
			while( new_l.GetNumberOfFightersInLeague( weight_class ) >= Mathf.Min( BalanceDatabase.FightLeagues.GetLeague( new_league ).NumFighters, MAX_LEAGUE_FIGHTERS ) )
			{
				Fighter dropped = new_l.RemoveLowestRankedNonPlayerFighter( weight_class );
				if( dropped == null )
				{
					break;
				}
				StoreRetiredNonPlayerFighter( dropped );
			}
			new_l.AddFighter( id, weight_class );
		}
	}

	public List<FightOffer> GetFightOffers( PlayerFighterInfo fighter, int num_fights )
	{
		League league = GetLeague( fighter.CurrentLeague );
		// Null when the fighter's league is unknown. Otherwise the league supplies its own offers,
		// except for the local league below.
		if( league == null )
		{
			return null;
		}
		if( fighter.CurrentLeague == BalanceDatabase.GetLocalLeagueID() )
		{
			// The local league has no rankings: its one fight is against an opponent found on the night, near the gym
			FightLeague fight_league = BalanceDatabase.FightLeagues.GetLeague( fighter.CurrentLeague );
			// Falls back to one month ahead when the league has no balance entry.
			int months = ( fight_league != null ) ? fight_league.GetMonthsToNextFight() : 1;
			int month = 0;
			int year = 0;
			Date.AddMonths( m_Month, m_Year, months, ref month, ref year );
			string location = m_GymLocation;
			// A single offer with no opponent and rank -1, held in the gym's own location and
			// region. Its event number looks the same number of months ahead.
			return new List<FightOffer>() { new FightOffer( null, -1, month, year, ECardPlacement.UnderCard, ref location, GymRegion, league.EventNumber + months ) };
		}
		return league.GetFightOffers( fighter.Fighter.ID, fighter.Fighter.WeightClass, num_fights );
	}

	public void BanNonPlayerFighter( uint fighter_id, int league_id, WeightClassEnums weight_class )
	{
		League league = GetLeague( league_id );
		if( league != null )
		{
			// The fighter is fetched before removal so it can still be stored as retired
			// afterwards.
			Fighter fighter = league.GetFighter( fighter_id, weight_class );
			if( fighter != null && league.RemoveFighter( fighter_id, weight_class ) )
			{
				StoreRetiredNonPlayerFighter( fighter );
				AddReplacementFighter( league, weight_class );
			}
		}
	}

	public void AdjustRankingsPostFight( uint winner_id, uint loser_id, int league_id, WeightClassEnums weight_class )
	{
		League league = GetLeague( league_id );
		// Rankings are only reordered when both fighters are ranked in that division.
		if( league != null && league.GetRank( winner_id, weight_class ) != -1 && league.GetRank( loser_id, weight_class ) != -1 )
		{
			league.AdjustRankingsPostFight( winner_id, loser_id, weight_class );
		}
	}

	public int GetRank( uint fighter_id, int league_id, WeightClassEnums weight_class )
	{
		League league = GetLeague( league_id );
		// -1 means unranked or an unknown league, the same value the League lookups are compared
		// against elsewhere in this class.
		return league != null ? league.GetRank( fighter_id, weight_class ) : -1;
	}

	public bool DoesLeagueHaveInterimChampion( int league_id, WeightClassEnums weight_class )
	{
		League league = GetLeague( league_id );
		return league != null && league.HasInterimChamp( weight_class );
	}

	public void ClearLeagueHasInterimChampion( int league_id, WeightClassEnums weight_class )
	{
		League league = GetLeague( league_id );
		if( league != null )
		{
			league.ClearHasInterimChamp( weight_class );
		}
	}

	public bool StripTitleIfChamp( uint fighter_id, int league_id, WeightClassEnums weight_class )
	{
		League league = GetLeague( league_id );
		// Short-circuits on an empty division, so League.StripTitleIfChamp is only asked when the
		// division has fighters.
		return league != null && league.GetNumberOfFightersInLeague( weight_class ) > 0 && league.StripTitleIfChamp( fighter_id, weight_class );
	}

	public void ReinstateChamp( uint fighter_id, int league_id, WeightClassEnums weight_class )
	{
		League league = GetLeague( league_id );
		if( league != null && league.GetRank( fighter_id, weight_class ) != -1 )
		{
			league.ReinstateChamp( fighter_id, weight_class );
		}
	}

	public Fighter GetChampion( int league_id, WeightClassEnums weight_class )
	{
		League league = GetLeague( league_id );
		if( league == null || league.GetNumberOfFightersInLeague( weight_class ) == 0 )
		{
			return null;
		}

		// Rank 0 is the champion.
		uint champ_id = league.GetFighterIDForRank( 0, weight_class );
		Fighter champ = league.GetFighter( champ_id, weight_class );
		if( champ == null )
		{
			// Only the id is kept in the rankings for the player's own fighters
			PlayerFighterInfo info = m_GymSettings.Fighters.Find( item => item.Fighter.ID == champ_id );
			if( info != null )
			{
				champ = info.Fighter;
			}
		}
		return champ;
	}

	public void RecordEventFight( int league_id, Fighter winner, Fighter loser, ECardPlacement card_placement, WeightClassEnums weight_class
								, int winner_init_rank, int loser_init_rank, EFightResult result )
	{
		League league = GetLeague( league_id );
		if( league != null )
		{
			LeagueEventFight fight = new LeagueEventFight( winner, loser, winner_init_rank, loser_init_rank, card_placement, weight_class );
			// The result is set after construction, because the constructor takes only the
			// fighters, ranks, card placement and weight class.
			fight.ResultType = result;
			league.EventPlayerFights.Add( fight );
		}
	}

	public void StoreRetiredNonPlayerFighter( Fighter fighter )
	{
		// Only the ones the gym's history still points at need remembering
		if( fighter != null && GetRetiredNonPlayerFighter( fighter.ID ) == null &&
			( m_GymSettings.IsRetiredFighterReferenced( fighter.ID ) || m_BookedFights.Exists( item => item.OpponentID == fighter.ID ) ) )
		{
			// Each fighter is stored at most once, and only when the gym's records or a booked
			// fight refer to it; any other fighter is dropped.
			m_RetiredFighters.Add( new RetiredNonPlayerFighter( fighter ) );
		}
	}

	public RetiredNonPlayerFighter GetRetiredNonPlayerFighter( uint fighter_id )
	{
		// Null when the fighter was never stored.
		return m_RetiredFighters.Find( item => item.ID == fighter_id );
	}

	public void ReplaceWeightClassWith( WeightClassEnums old_wc, WeightClassEnums new_wc )
	{
		int local_league = BalanceDatabase.GetLocalLeagueID();
		float draw_chance = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.RECORD_DRAW_CHANCE, 0.05f );
		float nc_chance = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.RECORD_NO_CONTEST_CHANCE, 0.02f );

		// Order: the class set and prospects change first, then every league rebuilds that
		// division, and the gym's fighters in the old class are released last.
		m_WeightClasses.ReplaceWeightClass( old_wc, new_wc );
		m_GymSettings.RemoveProspectsForWeightClass( old_wc );

		for( int i = 0; i < m_Leagues.Length; ++i )
		{
			League league = m_Leagues[i];
			List<Fighter> fighters = new List<Fighter>();
			if( league.FightLeagueID != local_league )
			{
				FightLeague fight_league = BalanceDatabase.FightLeagues.GetLeague( league.FightLeagueID );
				// A league with no balance entry gets no fighters, which also keeps
				// fight_league.Tier from being read on null.
				int num_fighters = fight_league != null ? Mathf.Min( fight_league.NumFighters, MAX_LEAGUE_FIGHTERS ) : 0;
				for( int f = 0; f < num_fighters; ++f )
				{
					fighters.Add( GenerateLeagueFighter( fight_league.Tier, new_wc, draw_chance, nc_chance ) );
				}
			}
			// The local league gets an empty list, as in GenerateFightersForOtherLeagues.
			league.ReplaceWeightClassWith( old_wc, new_wc, ref fighters );
		}

		// Fighters in the local league are in no rankings, so they are let go here
		List<PlayerFighterInfo> leaving = m_GymSettings.Fighters.FindAll( item => item.Fighter.WeightClass == old_wc );
		// FindAll returns a separate list, so releasing fighters can change the gym's own list
		// without disturbing this loop.
		for( int i = 0; i < leaving.Count; ++i )
		{
			PlayerData.ReleaseFighter( leaving[i], false, false );
		}
	}
	#endregion

	#region BOOKED FIGHTS
	public void AddBoutAgreement( BoutAgreement bout_agreement )
	{
		// Kept in date order, so the next fight is always at the top
		int index = m_BookedFights.FindIndex( item => item.DateYear > bout_agreement.DateYear ||
										( item.DateYear == bout_agreement.DateYear && item.DateMonth > bout_agreement.DateMonth ) );
		// -1 means no bout is dated later, so the new bout goes last. Example: adding Apr to [Mar,
		// May] inserts at index 1. Another May is appended after the existing May, which keeps
		// booking order within a month.
		if( index == -1 )
		{
			m_BookedFights.Add( bout_agreement );
		}
		else
		{
			m_BookedFights.Insert( index, bout_agreement );
		}
	}

	public void RemoveBookedFightFor( uint fighter_id )
	{
		// Removes every bout with that player fighter, not just the first.
		m_BookedFights.RemoveAll( item => item.PlayersFighterID == fighter_id );
	}

	public bool DoesFighterHaveFightBooked( uint fighter_id )
	{
		// Also matches the opponent side, so a non-player fighter booked against the gym counts as
		// well.
		return m_BookedFights.Exists( item => item.PlayersFighterID == fighter_id || item.OpponentID == fighter_id );
	}

	public void UpgradeAnyBookedFightForFighterToTitleFight( uint fighter_id )
	{
		for( int i = 0; i < m_BookedFights.Count; ++i )
		{
			if( m_BookedFights[i].PlayersFighterID == fighter_id )
			{
				// Every booking for the fighter is upgraded, not just the next one.
				m_BookedFights[i].IsTitleFight = true;
			}
		}
	}

	public void GetEventDataForLeague( int league_id, ref List<EventDateAndLocation> event_data )
	{
		// Clears the caller's list first, so its old contents are discarded.
		event_data.Clear();
		for( int i = 0; i < m_BookedFights.Count; ++i )
		{
			BoutAgreement bout = m_BookedFights[i];
			if( bout.LeagueID == league_id )
			{
				string location = bout.Location;
				event_data.Add( new EventDateAndLocation( bout.DateMonth, bout.DateYear, bout.Region, ref location, bout.CardPlacement == ECardPlacement.MainEvent ) );
			}
		}
	}

	public bool HasFightThisMonth()
	{
		return m_BookedFights.Exists( item => item.DateMonth == m_Month && item.DateYear == m_Year );
	}

	public BoutAgreement GetNextFight()
	{
		// Relies on the date order kept by AddBoutAgreement, so index 0 is the earliest bout;
		// returns null when nothing is booked.
		return m_BookedFights.Count > 0 ? m_BookedFights[0] : null;
	}

	public void PopBookedFight()
	{
		if( m_BookedFights.Count > 0 )
		{
			// Removes the earliest bout; does nothing on an empty list.
			m_BookedFights.RemoveAt( 0 );
		}
	}

	public List<BoutAgreement> GetBookedFightsForMonth()
	{
		return m_BookedFights.FindAll( item => item.DateMonth == m_Month && item.DateYear == m_Year );
	}

	public BoutAgreement GetBookedFightForFighter( uint fighter_id )
	{
		return m_BookedFights.Find( item => item.PlayersFighterID == fighter_id );
	}
	#endregion

	#region MONTH
	// The month's own spending (travel, scouting, purses ...) stays in MonthlyOutgoings / MonthlyIncome for the month end
	// screens, which clear them when they are done (MonthEndMainScreen.Exit)
	public void EndOfMonth()
	{
		// Training first: its stat changes are what the month end fighter summary reports
		m_GymSettings.TrainFighters();
		// Adjustments are reset only after training has used them.
		m_GymSettings.ResetTrainingAdjustments();
		m_GymSettings.UpdateCoachContracts();
		m_GymSettings.DecrementMonthsToNextFightOffer();
		m_GymSettings.ReduceSponsorMonthsRemaining();

		// This month's events in every league
		for( int i = 0; i < m_Leagues.Length; ++i )
		{
			m_Leagues[i].SimulateEndOfMonthFights();
			// Each league's event counter advances once per month, the same step GetFightOffers
			// adds for months ahead.
			m_Leagues[i].EventNumber++;
		}

		// Captured before the increment: month 12 sets it true, and the date then becomes month 1
		// of the next year.
		bool year_end = m_Month == MONTHS_IN_YEAR;
		++m_Month;
		if( m_Month > MONTHS_IN_YEAR )
		{
			m_Month = START_MONTH;
			++m_Year;
		}

		// Ages are updated with the new month, after the date has moved.
		m_GymSettings.UpdateFighterAges( m_Month );
		for( int i = 0; i < m_Leagues.Length; ++i )
		{
			League league = m_Leagues[i];
			league.GetOlder( m_Month );

			TierBalanceData tier_data = BalanceDatabase.TierBalance.GetTierBalanceData( BalanceDatabase.FightLeagues.GetTierForLeague( league.FightLeagueID ) );
			// Retirals are skipped for the local league and for tiers without balance data. A
			// division whose check reports a retiral gets one replacement.
			if( tier_data != null && league.FightLeagueID != BalanceDatabase.GetLocalLeagueID() )
			{
				for( int w = 0; w < m_WeightClasses.Count; ++w )
				{
					if( league.CheckForFighterRetirals( m_WeightClasses[w], tier_data.MinRetiralAge, tier_data.MaxRetiralAge ) )
					{
						AddReplacementFighter( league, m_WeightClasses[w] );
					}
				}
			}
		}

		// Rankings are tracked after retirals and replacements, so they reflect the new month's
		// tables.
		m_GymSettings.TrackPlayerFighterRankings();
		m_GymSettings.ProspectChurn( true );

		// Running costs and income once everything has moved on, as MonthlyFinance shows them afterwards
		m_BankBalance -= m_GymSettings.GetTotalMonthlyCost();
		// These balance changes bypass Spend and Earn, so they do not appear in MonthlyOutgoings
		// or MonthlyIncome.
		m_BankBalance += m_GymSettings.GetCorporateSponsorshipAmountAtMonthEnd() + m_GymSettings.GetMonthlyTrainingIncome();

		if( m_Loan != null )
		{
			// Unlike the running costs, the loan payment goes through Spend and is listed under
			// LoanPayment.
			Spend( EOutgoingsReason.LoanPayment, m_Loan.MonthlyPayment );
			if( m_Loan.PaymentMade() )
			{
				// Once PaymentMade returns true the loan is dropped, and Save writes no loan data.
				m_Loan = null;
			}
		}

		m_ScoutedThisMonth = false;
		if( m_MonthsCantNudge > 0 )
		{
			// Stops at 0 rather than going negative.
			--m_MonthsCantNudge;
		}

		m_EventManager.EndOfMonth();

		// The bank is checked against the bankruptcy limit once a year (EndGameWarningScreen counts down to it)
		if( year_end && m_BankBalance < BalanceDatabase.GetMiscBalanceInt( -14777480, -10000 ) )
		{
			// Within this class, only this year-end check sets GameOver; a low balance in other
			// months does not end the game here.
			m_GameOver = true;
		}
	}
	#endregion

	public void PostLoadFixup()
	{
		m_Objectives.PostLoadFixup();
	}

	#region SAVE LOAD
	public void Save( ref BinaryWriter bw )
	{
		// The field order here must match Load exactly; the binary format carries no field names
		// or markers.
		bw.Write( m_GymName );
		bw.Write( m_GymLocation );
		bw.Write( m_BankBalance );
		bw.Write( m_Month );
		bw.Write( m_Year );
		bw.Write( m_NextFighterID );
		bw.Write( m_LogoIndex );

		bw.Write( m_ScoutedThisMonth );
		bw.Write( m_GameOver );
		bw.Write( m_EasyMode );
		bw.Write( m_MetricMeasurement );
		bw.Write( m_SeenWeightClassesChangeQuery );
		bw.Write( m_LastUpdateNotesSaw );
		bw.Write( m_MonthsCantNudge );

		m_WeightClasses.Save( ref bw );
		m_GymSettings.Save( ref bw );

		// Each collection is written as a count followed by its items. Load uses the count to size
		// its reads and to check alignment.
		bw.Write( m_Leagues.Length );
		for( int i = 0; i < m_Leagues.Length; ++i )
		{
			m_Leagues[i].Save( ref bw );
		}

		bw.Write( m_RetiredFighters.Count );
		for( int i = 0; i < m_RetiredFighters.Count; ++i )
		{
			m_RetiredFighters[i].Save( ref bw );
		}

		// Presence flag: the loan's data follows only when it is true.
		bw.Write( m_Loan != null );
		if( m_Loan != null )
		{
			m_Loan.Save( ref bw );
		}

		m_EventManager.Save( ref bw );
		m_Objectives.Save( ref bw );

		bw.Write( m_BookedFights.Count );
		for( int i = 0; i < m_BookedFights.Count; ++i )
		{
			m_BookedFights[i].Save( ref bw );
		}

		bw.Write( m_MonthlyOutgoings.Count );
		for( int i = 0; i < m_MonthlyOutgoings.Count; ++i )
		{
			// Enums are stored as their int values, so renumbering EOutgoingsReason or
			// EIncomeReason changes what existing saves mean.
			bw.Write( (int)m_MonthlyOutgoings[i].m_Reason );
			bw.Write( m_MonthlyOutgoings[i].m_Cost );
		}

		bw.Write( m_MonthlyIncome.Count );
		for( int i = 0; i < m_MonthlyIncome.Count; ++i )
		{
			bw.Write( (int)m_MonthlyIncome[i].m_Reason );
			bw.Write( m_MonthlyIncome[i].m_Cost );
		}

		bw.Write( m_ScreenTutorialsViewed.Count );
		for( int i = 0; i < m_ScreenTutorialsViewed.Count; ++i )
		{
			bw.Write( m_ScreenTutorialsViewed[i] );
		}

		// Tutorial state is written last; Load reads it last and then expects the stream to end.
		TutorialManager.Save( ref bw );
	}

	public void Load( ref BinaryReader br )
	{
		// The owned objects append what they read, so start from empty ones (a backup can be loaded over a failed attempt)
		m_GymSettings = new PlayerGymSettings();
		m_EventManager = new EventManager();
		m_Objectives = new Objectives();
		m_RetiredFighters.Clear();
		m_BookedFights.Clear();
		m_MonthlyOutgoings.Clear();
		m_MonthlyIncome.Clear();
		m_ScreenTutorialsViewed.Clear();

		m_GymName = br.ReadString();
		m_GymLocation = br.ReadString();
		m_BankBalance = br.ReadInt32();
		m_Month = br.ReadInt32();
		m_Year = br.ReadInt32();
		// The month is range-checked as an early sign of a misaligned file; the year is not
		// checked.
		if( m_Month < 1 || m_Month > MONTHS_IN_YEAR )
		{
			throw new System.ArgumentException("Month is out of range, save data is misaligned!");
		}
		m_NextFighterID = br.ReadUInt32();
		m_LogoIndex = br.ReadInt32();

		m_ScoutedThisMonth = br.ReadBoolean();
		m_GameOver = br.ReadBoolean();
		m_EasyMode = br.ReadBoolean();
		m_MetricMeasurement = br.ReadBoolean();
		m_SeenWeightClassesChangeQuery = br.ReadBoolean();
		m_LastUpdateNotesSaw = br.ReadInt32();
		m_MonthsCantNudge = br.ReadInt32();

		// Weight classes are read into a fresh set as well.
		m_WeightClasses = new WeightClassSet();
		m_WeightClasses.Load( ref br );
		m_GymSettings.Load( ref br );

		int count = br.ReadInt32();
		// Counts are checked before anything is allocated; a league count of 50 or -1 throws.
		if( count >= MAX_LEAGUES || count < 0 )
		{
			throw new System.ArgumentException("Num entries for leagues is too large or negative, save data is misaligned!");
		}
		// The array is sized from the file and replaces any leagues held before.
		m_Leagues = new League[count];
		for( int i = 0; i < count; ++i )
		{
			m_Leagues[i] = new League();
			m_Leagues[i].Load( ref br );
		}

		count = br.ReadInt32();
		if( count >= MAX_RETIRED_FIGHTERS || count < 0 )
		{
			throw new System.ArgumentException("Num entries for retired fighters is too large or negative, save data is misaligned!");
		}
		for( int i = 0; i < count; ++i )
		{
			RetiredNonPlayerFighter retired = new RetiredNonPlayerFighter();
			retired.Load( ref br );
			m_RetiredFighters.Add( retired );
		}

		// Reset first, so loading a save without a loan clears one left from earlier.
		m_Loan = null;
		if( br.ReadBoolean() )
		{
			m_Loan = new Loan();
			m_Loan.Load( ref br );
		}

		m_EventManager.Load( ref br );
		m_Objectives.Load( ref br );

		count = br.ReadInt32();
		if( count >= MAX_BOOKED_FIGHTS || count < 0 )
		{
			throw new System.ArgumentException("Num entries for booked fights is too large or negative, save data is misaligned!");
		}
		for( int i = 0; i < count; ++i )
		{
			BoutAgreement bout = new BoutAgreement();
			bout.Load( ref br );
			m_BookedFights.Add( bout );
		}

		count = br.ReadInt32();
		if( count >= MAX_FINANCE_ENTRIES || count < 0 )
		{
			throw new System.ArgumentException("Num entries for monthly outgoings is too large or negative, save data is misaligned!");
		}
		for( int i = 0; i < count; ++i )
		{
			EOutgoingsReason reason = (EOutgoingsReason)br.ReadInt32();
			m_MonthlyOutgoings.Add( new OutgoingsInfo( reason, br.ReadInt32() ) );
		}

		count = br.ReadInt32();
		if( count >= MAX_FINANCE_ENTRIES || count < 0 )
		{
			throw new System.ArgumentException("Num entries for monthly income is too large or negative, save data is misaligned!");
		}
		for( int i = 0; i < count; ++i )
		{
			EIncomeReason reason = (EIncomeReason)br.ReadInt32();
			m_MonthlyIncome.Add( new IncomeInfo( reason, br.ReadInt32() ) );
		}

		count = br.ReadInt32();
		if( count >= MAX_SCREEN_TUTORIALS || count < 0 )
		{
			throw new System.ArgumentException("Num entries for screen tutorials is too large or negative, save data is misaligned!");
		}
		for( int i = 0; i < count; ++i )
		{
			m_ScreenTutorialsViewed.Add( br.ReadInt32() );
		}

		TutorialManager.Load( ref br );

		// Unread bytes mean the layout does not match Save, so the load fails rather than accept
		// partly read data.
		if( br.BaseStream.Position != br.BaseStream.Length )
		{
			throw new System.ArgumentException("Data left over after the last entry, save data is misaligned!");
		}
	}
	#endregion
}
