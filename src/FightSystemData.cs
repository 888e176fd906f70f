/*
 * Holds the fight, event and league tables read from a binary stream, and draws random entries
 * from them during fights and career play. FightSystemData finds the bucket that matches a
 * location and the attacker's ground position, and turns a caller-supplied number into a weighted
 * pool id. That pool names a FightChunk looked up in FightChunks, and the chunk then draws a
 * FightChunkLine for a fighter from the shared line table. FightEvents works the same way for
 * events, whose options point to outcome pools that give back a chunk id, while FightLeagues holds
 * league and contract data for offers, pay, regions and timing. Each collection's Load must read a
 * stream laid out in exactly the field order its readers expect before any lookup is made.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/*===========================================================================================================================================*/
/*------------------------------------														 ------------------------------------*/
/*------------------------------------								FIGHT CHUNKS				 ------------------------------------*/
/*------------------------------------														 ------------------------------------*/
/*===========================================================================================================================================*/

#region FightChunk
// This is a struct that is used for HUD prompts, so these messages need to be formatted in such a way that the text reads ok - 
// e.g "Boxer Name KO'd Opponent Name."
//
// In other words this is the Pre-localized text of the attacker winning and the defender losing by declaring. So we want a list of strings for both ways if their either

// [CSV_LINK(2)] Not used
// [CSV_LINK(1)] p234_fightbuckets	on FightTransitionBucket
// [CSV_LINK(3)] p234_fightchunks	on FightChunk - If the attacker wins
// [CSV_LINK(2)] p234_fightchunks	on FightChunk - If the attacker lose
// [CSV_LINK(2)] p234_fightchunks	on FightChunk - If a Double KO/Draw

public class FightChunk : CSVDataBase
{
    private bool						m_LoseControl = false;
	private bool 						m_AttackerWins = false; 
    private EFighterGroundPosition 		m_AttackerEndPos = EFighterGroundPosition.Max;
	/// <summary>
	/// Max is the unset value for both enums here; EndsFights treats a FightEnd of Max as a chunk
	/// that does not end the fight.
	/// </summary>
	private EFightResult 				m_FightEnd = EFightResult.Max;

	/// <summary>
	/// Ids of lines in the FightChunks line table that this chunk may show; stays null when Load
	/// reads a count of zero.
	/// </summary>
	public int[] 						m_FightChunkLines = null;

	/// <summary>
	/// m_RandomIndex is a bag of positions into m_FightChunkLines, each position repeated once per
	/// line its entry holds; m_Index is the next slot to draw, and reaching the end triggers a
	/// reshuffle.
	/// </summary>
	private int 						m_Index = 0;
	private int[] 						m_RandomIndex = null;

	/// <summary>
	/// Returns a line the fighter can use, or null when the fighter or table is missing or empty or
	/// HasUsableLine finds no candidate. Draws keep coming from GetRandomLine until CanUse accepts
	/// one, so every rejected draw also advances this chunk's shuffled bag.
	/// </summary>
	public FightChunkLine GetLineForFighter( Fighter fighter, ref Dictionary< int, FightChunkLine > line_dic )
	{
		if ( fighter != null && line_dic != null && line_dic.Count > 0 )
		{
			if ( !HasUsableLine( fighter, line_dic ) )
			{
				return null;
			}

			FightChunkLine line = line_dic[ GetRandomLine( ref line_dic ) ];
			while ( !line.CanUse( fighter ) )
			{
				line = line_dic[ GetRandomLine( ref line_dic ) ];
			}

			return line;
		}

		return null;
	}

	/*-----------------------------------------------------------------------------------------------------------*/
	// Private Functions
	/*-----------------------------------------------------------------------------------------------------------*/
	private bool HasUsableLine( Fighter fighter, Dictionary< int, FightChunkLine > line_dic )
	{
		// Stops at the first line that has a positive NonBadgeChance or that CanUse accepts for
		// this fighter. Every id in m_FightChunkLines must be a key in line_dic, since the
		// dictionary indexer throws KeyNotFoundException otherwise.
		for ( int i = 0; i < m_FightChunkLines.Length; ++i )
		{
			if ( line_dic[ m_FightChunkLines[ i ] ].NonBadgeChance > 0.0f || line_dic[ m_FightChunkLines[ i ] ].CanUse( fighter ) )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns a line id drawn without replacement from a weighted bag, so across one full pass
	/// each entry comes up as many times as it has lines before any repeats.
	/// </summary>
	private int GetRandomLine( ref Dictionary< int, FightChunkLine > line_dic )
	{
		// A chunk with a single line skips the bag and always returns that line.
		if ( m_FightChunkLines.Length == 1 )
		{
			return m_FightChunkLines[ 0 ];
		}
		else if ( m_RandomIndex == null || m_RandomIndex.Length == 0 ) 
		{
			if ( line_dic != null )
			{
				int total_lines = 0;
				for ( int i = 0; i < m_FightChunkLines.Length; ++i )
				{
					total_lines += line_dic[ m_FightChunkLines[ i ] ].GetNumberOfLines();
				}

				m_RandomIndex = new int[ total_lines ];

				int arri = 0;
				for ( int i = 0; i < m_FightChunkLines.Length; ++i )
				{
					int num_lines = line_dic[ m_FightChunkLines[ i ] ].GetNumberOfLines();
					for ( int j = 0; j < num_lines; ++j )
					{
						m_RandomIndex[ arri ] = i;
						++arri;
					}
				}

				// Setting m_Index to the end forces the shuffle below on this first call, so even
				// the first pass is in random order.
				m_Index = m_RandomIndex.Length;
			}				
		}

		if ( m_Index == m_RandomIndex.Length )
		{
			// re-shuffle the indicies
			if ( m_RandomIndex.Length > 2 )
			{
				// Fisher–Yates shuffle: Unity's integer Random.Range excludes its upper bound, so
				// k runs from 0 to n inclusive and a slot can swap with itself. Bags of two or
				// fewer entries keep their built order.
				int n = m_RandomIndex.Length;
				while ( n > 1 ) 
				{
					n--;

					int k = Random.Range( 0, n + 1 );
					int value = m_RandomIndex[ k ];

					m_RandomIndex[ k ] = m_RandomIndex[ n ];
					m_RandomIndex[ n ] = value;
				}
			}

			m_Index = 0;
		}

		// The bag holds positions, not ids, so the id is read from m_FightChunkLines before the
		// index advances.
		int return_value = m_FightChunkLines[ m_RandomIndex[ m_Index ] ];
		++m_Index;
		return return_value;
	}

	/// <summary>
	/// A chunk ends the fight only when its data gave a FightEnd other than the Max value.
	/// </summary>
	public bool EndsFights()
	{
		return ( m_FightEnd != EFightResult.Max );
	}

    public bool LoseControl
    {
        get { return m_LoseControl; }
    }
	public bool AttackerWins
	{
		get { return m_AttackerWins; }
	}
	
    public EFighterGroundPosition AttackerEndPos
    {
        get { return m_AttackerEndPos; }
    }
	public EFightResult FightEnd 
	{
		get { return m_FightEnd; }
    }
    
    /// <summary>
    /// Field order must match the stream: end position, fight result, the two flags, then a counted
    /// list of line ids.
    /// </summary>
    public void Load( ref BinaryReader br )
    {
        m_AttackerEndPos = (EFighterGroundPosition)br.ReadInt32();
		m_FightEnd = (EFightResult)br.ReadInt32();
        m_LoseControl = br.ReadBoolean();
		m_AttackerWins = br.ReadBoolean();

		int length = br.ReadInt32();
        if (length > 0)
		{
			m_FightChunkLines = new int[ length ];

            for (int i = 0; i < length; i++)
            {
				m_FightChunkLines[ i ] = br.ReadInt32();
			}
		}
    }
}

// [CSV_LINK(1)] p234_fightchunklines	on FightChunk - list of Lines that can be used for this chunk
public class FightChunks
{
	/// <summary>
	/// Chunks and lines are keyed by their ids from the data; the line table is kept here and
	/// handed by reference to whichever chunk draws from it.
	/// </summary>
	Dictionary< int, FightChunk > m_Chunks = new Dictionary<int, FightChunk>();
	Dictionary< int, FightChunkLine > m_Lines = new Dictionary<int, FightChunkLine>();

	public FightChunk GetFightChunk( int id )
	{
		if ( m_Chunks.ContainsKey( id ) )
		{
			return m_Chunks[ id ];
		}

		return null;
	}

	/// <summary>
	/// Passes the shared line table to the chunk, which draws a line for this fighter and may build
	/// and shuffle its own bag along the way.
	/// </summary>
	public FightChunkLine GetFightChunkLineForFighter( FightChunk chunk, Fighter fighter ) 
	{
		if ( chunk != null && fighter != null )
		{
			return chunk.GetLineForFighter( fighter, ref m_Lines );
		}

		return null;
	}

	/// <summary>
	/// All chunks are read before all lines; a repeated id in either section makes Dictionary.Add
	/// throw ArgumentException.
	/// </summary>
	public void Load( ref BinaryReader br )
	{
		int num_chunks = br.ReadInt32();
        for (int i = 0; i < num_chunks; ++i)
        {
			int id = br.ReadInt32();
			FightChunk fc = new FightChunk();
            fc.Load(ref br);
			m_Chunks.Add( id, fc );
		}

		int num_lines = br.ReadInt32();
        for (int i = 0; i < num_lines; ++i)
        {
			int id = br.ReadInt32();
			FightChunkLine fc = new FightChunkLine();
            fc.Load(ref br);
			m_Lines.Add( id, fc );
		}
	}
}
#endregion

/*===========================================================================================================================================*/
/*------------------------------------														 ------------------------------------*/
/*------------------------------------								FIGHT EVENTS				 ------------------------------------*/
/*------------------------------------														 ------------------------------------*/
/*===========================================================================================================================================*/

#region FightEvents
public class FightEventOption
{
	private string m_Line = string.Empty;
	private int m_EventOutcomePool;

	/// <summary>
	/// Pairs an option's text with the id of the outcome pool it leads to, which
	/// FightEvents.GetFightChunkIDFromEventOutcomePool turns into a chunk id.
	/// </summary>
	public FightEventOption( string line, int outcome_pool )
	{
		m_Line = line;
		m_EventOutcomePool = outcome_pool;
	}

	public string Line
	{
		get { return m_Line; }
	}

	public int EventOutcomePool
	{
		get { return m_EventOutcomePool; }
	}
}

// [CSV_LINK(1)] p234_fighteventoptions	on FightEvent
public class FightEvent : CSVDataBase
{
	private string m_Name = string.Empty;
	private string m_Line = string.Empty;
	private List< FightEventOption > m_Options = new List< FightEventOption >();

	/// <summary>
	/// Number of numbered variants of m_Line; Line appends one of them at random.
	/// </summary>
	private int	m_Amount = 0;

	public FightEvent() {}
	public string Name
	{
		get { return m_Name; }
	}

	public string Line
	{
		// Appends a number from 1 to m_Amount inclusive, since integer Random.Range excludes its
		// maximum; with m_Amount 3 and m_Line "Intro" this gives "Intro1", "Intro2" or "Intro3".
		// Each read can give a different string, and when m_Amount is 0 both bounds are 1, so the
		// suffix is always 1.
		get { return m_Line + Random.Range( 1, m_Amount + 1 ); }
	}

	public List< FightEventOption > Options
	{
		get { return m_Options; }
	}

	public void Load( ref BinaryReader br )
	{
		// Name, line key and variant count come first, then a counted list of option text and
		// outcome pool id pairs.
		m_Name = br.ReadString();
        m_Line = br.ReadString();
		m_Amount = br.ReadInt32();

		int num_options = br.ReadInt32();
		for ( int i = 0; i < num_options; ++i )
		{
			string line = br.ReadString();
			int outcome_pool = br.ReadInt32();

			m_Options.Add( new FightEventOption( line, outcome_pool ) );
		}
	}
}

// [CSV_LINK(1)] p234_fighteventoutcomeoptions	on FightEventOutcomePool
public class FightEventOutcomePool : CSVDataBase
{
	/// <summary>
	/// Read from the data rather than summed from the outcomes. If it exceeds the sum of weights,
	/// draws past the sum fall through to 0; if it is smaller, the later outcomes can never be
	/// drawn.
	/// </summary>
	int m_TotalWeight = 0;
	/// <summary>
	/// Each pair holds a fight chunk id first and its weight second.
	/// </summary>
	List< Pair< int, int > > m_WeightedOutcomes = new List< Pair< int, int > >();

	public FightEventOutcomePool()
	{

	}

	/// <summary>
	/// Picks a value in [0, m_TotalWeight) and walks the running sum of weights until the value
	/// falls under it. Example: weights 3 and 1 with a total of 4 give the first chunk for 0, 1 or
	/// 2 and the second for 3.
	/// </summary>
	public int GetRandomOutcome()
	{
		int val = Random.Range( 0, m_TotalWeight );
		int total = 0;
		for ( int i = 0; i < m_WeightedOutcomes.Count; ++i )
		{
			total += m_WeightedOutcomes[ i ].Second;
			if ( val < total )
			{
				return m_WeightedOutcomes[ i ].First;
			}
		}

		// Zero is the result when no outcome is reached, an empty pool included.
		return 0;
	}

	public void Load( ref BinaryReader br )
	{
		int num_options = br.ReadInt32();
		for ( int i = 0; i < num_options; ++i )
		{
			int fightchunk_id = br.ReadInt32();
			int weight = br.ReadInt32();

			m_WeightedOutcomes.Add( new Pair<int, int>( fightchunk_id, weight ) );
		}

		m_TotalWeight = br.ReadInt32();
	}

}

// [CSV_LINK(1)] p234_fightevents	on FightEvent
// [CSV_LINK(1)] Not used
public class FightEventBucket : CSVDataBase
{
	private EFightLocation 				m_Location = EFightLocation.Max;
	private EFighterGroundPosition 		m_AttackerGroundPosition = EFighterGroundPosition.Max;
	/// <summary>
	/// Event ids, shuffled in place by GetRandomEvent; null when the data lists none. m_Index
	/// counts the events already handed out in the current pass.
	/// </summary>
	private int[] 						m_Chunks = null;
	private int 						m_Index = 0;        

	public FightEventBucket()
	{

	}

	/// <summary>
	/// Hands out every event once in shuffled order before reshuffling, returns the only event
	/// directly when there is one, and returns 0 when there are none.
	/// </summary>
	public int GetRandomEvent()
	{
		if ( m_Chunks != null ) {
			if ( m_Chunks.Length == 1 ) {
				return m_Chunks[ 0 ];
			}
			else {
				// Load sets m_Index to the array length, so the first call shuffles before
				// drawing.
				if ( m_Index == m_Chunks.Length ) 
				{
					// we need to re-randomise the chunks
					
					// re-shuffle the indicies
					int n = m_Chunks.Length;
					while ( n > 1 ) 
					{
						n--;

						int k = Random.Range( 0, n + 1 );
						int value = m_Chunks[ k ];
						
						m_Chunks[ k ] = m_Chunks[ n ];
						m_Chunks[ n ] = value;
					}

					m_Index = 0;
				} 
				
				// Increments first and returns the previous slot, so m_Index stays equal to the
				// number of events handed out in this pass.
				++m_Index;

				return m_Chunks[ m_Index - 1 ];
			}
		}

		return 0;
	}

	public EFightLocation FightLocation
	{
		get { return m_Location; }
	}
	
	public EFighterGroundPosition AttackerGroundPosition
	{
		get { return m_AttackerGroundPosition; }
	}

	public void Load( ref BinaryReader br )
	{
		m_Location = (EFightLocation)br.ReadInt32();
		m_AttackerGroundPosition = (EFighterGroundPosition)br.ReadInt32();

		int length = br.ReadInt32();
        if (length > 0)
		{
			m_Chunks = new int[ length ];

			for ( int i = 0; i < length; ++i )
			{
				m_Chunks[ i ] = br.ReadInt32();
			}
		}

		m_Index = length;
	}
}

public class FightEvents
{
	/// <summary>
	/// Buckets are scanned in load order; events and outcome pools are keyed by id.
	/// </summary>
	List< FightEventBucket > 							m_Buckets =  new List< FightEventBucket >();
	Dictionary< int, FightEvent > 						m_FightEvents = new Dictionary< int, FightEvent >();
	Dictionary< int, FightEventOutcomePool > 			m_FightEventOutcomes = new Dictionary< int, FightEventOutcomePool >();

	public FightEvents() 
	{

	}

	/// <summary>
	/// Returns the event from the first bucket that matches both location and attacker ground
	/// position and whose drawn id is in the event table. If that id is missing, later matching
	/// buckets are tried, and null results when none succeeds. Each draw advances the bucket's
	/// shuffle even when the id is not found.
	/// </summary>
	public FightEvent GetFightEvent( EFightLocation location, EFighterGroundPosition player_ground_pos )
	{
		for ( int i = 0; i < m_Buckets.Count; ++i )
		{
			if ( m_Buckets[ i ].FightLocation == location && m_Buckets[ i ].AttackerGroundPosition == player_ground_pos )
			{
				int event_id = m_Buckets[ i ].GetRandomEvent();
				if ( m_FightEvents.ContainsKey( event_id ) )
				{
					return m_FightEvents[ event_id ];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Resolves an option's outcome pool id to a weighted random chunk id, or 0 for an unknown
	/// pool.
	/// </summary>
	public int GetFightChunkIDFromEventOutcomePool( int event_outcome_pool )
	{
		if ( m_FightEventOutcomes.ContainsKey( event_outcome_pool ) )
		{
			return m_FightEventOutcomes[ event_outcome_pool ].GetRandomOutcome();
		}

		return 0;
	}

	/// <summary>
	/// Reads buckets, then events, then outcome pools; a repeated event or pool id makes
	/// Dictionary.Add throw.
	/// </summary>
	public void Load( ref BinaryReader br )
	{
		int num_buckets = br.ReadInt32();
        for (int i = 0; i < num_buckets; ++i)
        {
			FightEventBucket feb = new FightEventBucket();
            feb.Load(ref br);
			m_Buckets.Add( feb );
		}

		int num_events = br.ReadInt32();
        for (int i = 0; i < num_events; ++i)
        {
			int id = br.ReadInt32();
			FightEvent fe = new FightEvent();
            fe.Load(ref br);
			m_FightEvents.Add( id, fe );
		}

		int num_outcomes = br.ReadInt32();
		for ( int i = 0; i < num_outcomes; ++i )
		{
			int id = br.ReadInt32();
			FightEventOutcomePool feoo = new FightEventOutcomePool();
			feoo.Load( ref br );
			m_FightEventOutcomes.Add( id, feoo );
		}
	}
}
#endregion

/*===========================================================================================================================================*/
/*------------------------------------														 ------------------------------------*/
/*------------------------------------							  FIGHT LEAGUES & CONTRACT				 ------------------------------------*/
/*------------------------------------														 ------------------------------------*/
/*===========================================================================================================================================*/

#region FightLeagues

// [CSV_LINK(1)] p234_fightleaguetravelregions	on FightLeague
public class FightLeague : CSVDataBase
{
	private string 							m_Name = string.Empty;
	private int 							m_Tier = 0;
	private int 							m_SortOrder = 0;
	private int 							m_NumFighters = 0;
	private int 							m_MinFighterLevel = 0;
	private int 							m_MaxMonthsToNextOffer = 0;
	private int 							m_NumFightsToOffer = 1;
	private int 							m_PerfBonusThreshold = 0;
	private int 							m_PerfBonus = 0;
	private bool 							m_OnlyOfferContractAfterWin = false;
	/// <summary>
	/// Inclusive month range for the next fight, stored as minimum then maximum.
	/// </summary>
	private Pair< int, int > 				m_MonthsToNextFight;
	private Pair< int, int >				m_Merchandise = null;
	/// <summary>
	/// Region id first and weight second; m_TotalWeight is read from the data alongside them rather
	/// than summed.
	/// </summary>
	private List< Pair< int, int > > 		m_WeightedRegions = null;
	private int 							m_TotalWeight = 0;
	private float							m_BeltRepBonus = 0;

	public FightLeague() 
	{
		m_WeightedRegions = new List< Pair< int, int > >();
		m_TotalWeight = 0;
	}

	/*-----------------------------------------------------------------------------------------------------------*/
	// Public Functions
	/*-----------------------------------------------------------------------------------------------------------*/
	public int GetMonthsToNextFight()
	{
		// Adds 1 to the upper bound because integer Random.Range excludes it, so a pair of 2 and 4
		// yields 2, 3 or 4.
		return Random.Range( m_MonthsToNextFight.First, m_MonthsToNextFight.Second + 1 ); 
	}

	public int GetMerchandiseIncome( float fighter_popularity )
	{
		// Passes popularity with 0 to 1 as its source range and the merchandise pair as the target
		// range to the ConvertValueToNewRange extension, then rounds with Mathf.RoundToInt.
		return Mathf.RoundToInt( fighter_popularity.ConvertValueToNewRange( 0.0f, 1.0f, m_Merchandise.First, m_Merchandise.Second ) );
	}
	
	/// <summary>
	/// Reports the nearest and farthest travel distances from the player to this league's regions,
	/// using BalanceDatabase.Regions for each one; a league with no regions reports Local for both.
	/// </summary>
	public void GetMinAndMaxRangesToPlayerLocation( out ETravelDistance minRange, out ETravelDistance maxRange )
    {
		if ( m_WeightedRegions != null && m_WeightedRegions.Count > 0 )
		{
			// Seeding the minimum with Long and the maximum with Local lets each region's distance
			// replace them through the enum comparisons below.
			minRange = ETravelDistance.Long;
			maxRange = ETravelDistance.Local;

			for ( int i = 0; i < m_WeightedRegions.Count; ++i )
			{
				ETravelDistance distance = BalanceDatabase.Regions.GetDistanceToRegion( m_WeightedRegions[ i ].First );
				if ( distance < minRange ) 
				{
					minRange = distance;
				}

				if ( distance > maxRange )
				{
					maxRange = distance;
				}
			}
		}
		else
		{
			minRange = ETravelDistance.Local;
			maxRange = ETravelDistance.Local;
		}
    }

	/// <summary>
	/// Decides whether this league, whose id the caller passes as league_id, would offer the
	/// fighter a contract. The checks run in order: the win-only rule, the first-negotiation rule,
	/// the badge rule, then the level-based rules. The first branch that applies decides the
	/// result, and a null fighter or too low a level gives false.
	/// </summary>
	public bool WouldOfferThisFighterAContract( PlayerFighterInfo fighter, int league_id )
	{
		if ( fighter != null )
		{
			if ( m_OnlyOfferContractAfterWin && !fighter.WonLastFight )
			{
				return false;
			}

			if ( fighter.IsFirstContractNegotiation )
			{
				// On a first negotiation the fighter needs both the minimum level and this
				// league's tier unlocked.
				return ( fighter.Fighter.Level >= m_MinFighterLevel && fighter.HasUnlockedTier( m_Tier ) );
			}
			else if ( fighter.Fighter.HasBadgeWithEffect( EBadgeEffect.YouTubeSensation ) && TutorialManager.Stage == TutorialStage.FINISHED )
			{
				// Once the tutorial is finished, the badge adds a level bonus read from the
				// balance data before the minimum-level check and bypasses the streak and
				// promotion rules below.
				int level = fighter.Fighter.Level + BalanceDatabase.GetMiscBalanceInt( 1854702266, 2 ); 
				return level >= m_MinFighterLevel;
			}			
			else if ( fighter.Fighter.Level >= m_MinFighterLevel )
			{
				// Should we offer them a different league, because they are currently on a losing streak
				if ( m_Tier > 1 && fighter.CurrentLeague == league_id && fighter.History.LeagueLossStreak >= BalanceDatabase.GetMiscBalanceInt( 1497725933, 2 ) )
				{
					return false;
				}

				// Check if they are eligible to be offered the next tier up, if this tier is higher that the highest one we fight in
				int current_tier = BalanceDatabase.FightLeagues.GetTierForLeague( fighter.CurrentLeague );
				// GetTierForLeague returns -1 for an unknown current league, so with m_Tier above
				// 1 the gap is at least 3 and the fighter is refused here.
				if ( m_Tier > 1 && m_Tier > current_tier )
				{
					if ( m_Tier - current_tier == 1 )
					{
						TierBalanceData tier_balance = BalanceDatabase.TierBalance.GetTierBalanceData( m_Tier );
						if ( tier_balance != null )
						{		
							int highest_rank = fighter.HighestRankDuringContractPeriod;
							// The offer stands when the highest rank held this contract period is
							// below the tier's MinRankForPromotion, or when the tier is unlocked
							// and this league's reputation reaches a balance threshold.
							if ( highest_rank < tier_balance.MinRankForPromotion || 
								( fighter.HasUnlockedTier( m_Tier ) && 
									PlayerData.GetLeagueReputation( league_id ) >= BalanceDatabase.GetMiscBalanceFloat( -815113428, 1.0f ) ) )
							{
								return true;
							}
							else
							{
								return false;
							}
						}
					}
					// They are not next in line to be promote to this tier, so ignore them
					else
					{
						return false;
					}
				}

				// Also reached when the tier's balance data is missing, and for leagues at or
				// below the fighter's current tier.
				return true;
			}
		}

		return false;
	}



	/// <summary>
	/// Weighted pick of a region id: a draw in [0, m_TotalWeight) is matched against running weight
	/// totals, so regions weighted 1 and 3 out of 4 are chosen a quarter and three quarters of the
	/// time.
	/// </summary>
	public int GetRandomRegion()
	{
		if ( m_WeightedRegions.Count > 0 )
		{
			int val = Random.Range( 0, m_TotalWeight );
			int total = 0;
			for ( int i = 0; i < m_WeightedRegions.Count; ++i )
			{
				total += m_WeightedRegions[ i ].Second;
				if ( val < total )
				{
					return m_WeightedRegions[ i ].First;
				}
			}   

			// Returned when the draw lands past the sum of the listed weights.
			return 0;
		}
        
        // A league with no regions uses the player's gym region.
        return PlayerData.GymRegion;
	}

	public int GetMonthsToNextOffer()
	{
		if ( m_MaxMonthsToNextOffer > 0 )
		{
			// Gives 1 to m_MaxMonthsToNextOffer inclusive; a maximum of 0 or less always gives 1.
			return Random.Range( 1, m_MaxMonthsToNextOffer + 1 );
		}

		return 1;
    }

	/*-----------------------------------------------------------------------------------------------------------*/
	// Getters & Setters
	/*-----------------------------------------------------------------------------------------------------------*/
	public string 											Name
	{
		get { return m_Name; }
	}
	public string											Desc
	{
		// Built by appending "Desc" to the name, so it follows any change to the name.
		get { return m_Name + "Desc"; }
	}
	public int												Tier
	{
		get { return m_Tier; }
	}
	public int 												NumFighters
	{
		get { return m_NumFighters; }
	}
	public int												NumFightsToOffer
	{
		get { return m_NumFightsToOffer; }
	}
	public float											BeltRepBonus
	{
		get { return m_BeltRepBonus; }
	}
	public int 												SortOrder
	{
		get { return m_SortOrder; }
	}
	public int												MinLevelForLeague
	{
		get { return m_MinFighterLevel; }
	}
	public int 												PerfBonusThreshold
	{
		get { return m_PerfBonusThreshold; }
	}
	public int 												PerfBonus
	{
		get { return m_PerfBonus; }
	}

	/*-----------------------------------------------------------------------------------------------------------*/
	// Load
	/*-----------------------------------------------------------------------------------------------------------*/
	public void Load( ref BinaryReader br )
	{		
		// Read order must match the stream: the name, eight integers, a flag, the fight-month
		// pair, the merchandise pair, the counted region list, the total region weight and the
		// belt reputation bonus.
		m_Name = br.ReadString();
		m_Tier = br.ReadInt32();
		m_SortOrder = br.ReadInt32();
		m_NumFighters = br.ReadInt32();
		m_MinFighterLevel = br.ReadInt32();
		m_NumFightsToOffer = br.ReadInt32();
		m_MaxMonthsToNextOffer = br.ReadInt32();
		m_PerfBonusThreshold = br.ReadInt32();
		m_PerfBonus = br.ReadInt32();
		m_OnlyOfferContractAfterWin = br.ReadBoolean();
		int start = br.ReadInt32();
		int end = br.ReadInt32();
		m_MonthsToNextFight = new Pair< int, int >( start, end );

		start = br.ReadInt32();
		end = br.ReadInt32();

		m_Merchandise = new Pair< int, int >( start, end );
		
		int num_regions = br.ReadInt32();
		for ( int i = 0; i < num_regions; ++i )
		{
			start = br.ReadInt32();
			end = br.ReadInt32();
			m_WeightedRegions.Add( new Pair< int, int >( start, end ) );
		}

		m_TotalWeight = br.ReadInt32();
		m_BeltRepBonus = br.ReadSingle();
	}
}

public class FightLeagueContract : CSVDataBase
{
	private int				m_MaxNumPerks = 0;
	private int 			m_MaxNumCounters = 0;
	private bool			m_PrioritiseFights = false;
	private bool 			m_CounterIncreasedFightsLessMoney = false;
	private bool 			m_CounterIncreasedMoneyLessFights = false;
	private float 			m_MinOfferPercentage = 0;
	private float 			m_InsultPercentage = 0;
	/// <summary>
	/// Perk ids that this league's contracts exclude; null when the data lists none.
	/// </summary>
	private int[] 			m_BannedPerks = null;
	private Pair< int, int > m_UnderCardPay;
	private Pair< int, int > m_MainCardPay;
	private Pair< int, int > m_MainEventPay;
	private Pair< int, int > m_ContractLength;

	public FightLeagueContract() {}

	/*-----------------------------------------------------------------------------------------------------------*/
	// Public Functions
	/*-----------------------------------------------------------------------------------------------------------*/	
	public void GetPay( float percentage, ref int undercard, ref int maincard, ref int mainevent )
	{
		undercard = Mathf.RoundToInt( percentage.ConvertValueToNewRange( 0, 1, m_UnderCardPay.First, m_UnderCardPay.Second ) );
		maincard = Mathf.RoundToInt( percentage.ConvertValueToNewRange( 0, 1, m_MainCardPay.First, m_MainCardPay.Second ) );
		mainevent = Mathf.RoundToInt( percentage.ConvertValueToNewRange( 0, 1, m_MainEventPay.First, m_MainEventPay.Second ) );
	}

	public int GetMainCardPay( float percentage )
	{
		return Mathf.RoundToInt( percentage.ConvertValueToNewRange( 0, 1, m_MainCardPay.First, m_MainCardPay.Second ) );
	}
	
	/// <summary>
	/// Inclusive random length between the pair's two values.
	/// </summary>
	public int GetContractLength()
	{
		return Random.Range( m_ContractLength.First, m_ContractLength.Second + 1 );
	}

	public bool IsBannedPerk( int perk )
	{
		if ( m_BannedPerks != null )
		{
			for ( int i = 0; i < m_BannedPerks.Length; ++i )
			{
				if ( m_BannedPerks[ i ] == perk ) 
				{
					return true;
				}
			}
		}

		return false;	
	}

	/// <summary>
	/// Returns up to num perk ids that this contract does not ban, with no repeats, or null when
	/// the perk table has no keys.
	/// </summary>
	public List< int > GetRandomisedAcceptablePerks( int num )
	{
		List< int > keys = BalanceDatabase.Perks.GetPerkKeys();
		if ( keys.Count > 0 )
		{
			List< int > perks = new List< int >();
			int num_banned = ( m_BannedPerks != null ) ? m_BannedPerks.Length : 0;
			// Example: 10 keys and 2 banned perks leave 8 candidates; asking for 8 or more returns
			// all 8 in table order, while asking for 3 draws them at random.
			if ( keys.Count - num_banned <= num )
			{
				for ( int i = 0; i < keys.Count; ++i )
				{
					if ( !IsBannedPerk( keys[ i ] ) )
					{
						perks.Add( keys[ i ] );
					}
				}
				return perks;
			}
			else
			{
				// Each drawn key is removed whether or not it was banned, so no key is drawn
				// twice.
				while ( perks.Count < num )
				{
					int rand = Random.Range( 0, keys.Count );
					if ( !IsBannedPerk( keys[ rand ] ) )
					{
						perks.Add( keys[ rand ] );
					}

					keys.RemoveAt( rand );
				}
				return perks;
			}
		}

		return null;
	}

	/*-----------------------------------------------------------------------------------------------------------*/
	// Getters & Setters
	/*-----------------------------------------------------------------------------------------------------------*/
	public int 												MaxNumPerks
	{
		get { return m_MaxNumPerks; }
	}
	public int 												MaxNumCounters
	{
		get { return m_MaxNumCounters; }
	}
	public bool												PrioritiseFights
	{
		get { return m_PrioritiseFights; }
	}
	public bool												CounterIncreasedFightsLessMoney
	{
		get { return m_CounterIncreasedFightsLessMoney; }
	}
	public bool												CounterIncreasedMoneyLessFights
	{
		get { return m_CounterIncreasedMoneyLessFights; }
	}
	public float 											MinOfferPercentag
	{
		get { return m_MinOfferPercentage; }
	}
	public float											InsultPercentage
	{
		get { return m_InsultPercentage; }
    }
	public Pair< int, int >									MainCardPay
	{
		get { return m_MainCardPay; }
    }
    public Pair< int, int >									ContractLength
	{
		get { return m_ContractLength; }
	}
    

	/*-----------------------------------------------------------------------------------------------------------*/
	// Load
	/*-----------------------------------------------------------------------------------------------------------*/
	public void Load( ref BinaryReader br )
	{
		// Reads two counts, three flags, two percentages, the counted banned perk list, then four
		// minimum and maximum pairs for undercard, main card and main event pay and for contract
		// length.
		m_MaxNumPerks = br.ReadInt32();
		m_MaxNumCounters = br.ReadInt32();
		m_PrioritiseFights = br.ReadBoolean();
		m_CounterIncreasedFightsLessMoney = br.ReadBoolean();
		m_CounterIncreasedMoneyLessFights = br.ReadBoolean();
		m_MinOfferPercentage = br.ReadSingle();
		m_InsultPercentage = br.ReadSingle();

		int num_banned_perks = br.ReadInt32();
		if ( num_banned_perks > 0 )
		{
			m_BannedPerks = new int[ num_banned_perks ];
			for ( int i = 0; i < num_banned_perks; ++i )
			{
				m_BannedPerks[ i ] = br.ReadInt32();
			}
		}

		int val1 = br.ReadInt32();
		int val2 = br.ReadInt32();
		m_UnderCardPay = new Pair<int, int>( val1, val2 ); 

		val1 = br.ReadInt32();
		val2 = br.ReadInt32();
		m_MainCardPay = new Pair<int, int>( val1, val2 ); 

		val1 = br.ReadInt32();
		val2 = br.ReadInt32();
		m_MainEventPay = new Pair<int, int>( val1, val2 ); 
		
		val1 = br.ReadInt32();
		val2 = br.ReadInt32();
		m_ContractLength = new Pair<int, int>( val1, val2 ); 
	}
}

public class FightLeagues
{
	/// <summary>
	/// Cached id of a tier 0 league; 0 means it has not been found yet.
	/// </summary>
	private int m_LocalLeagueID = 0;

	Dictionary< int, FightLeague > m_Leagues = new Dictionary< int, FightLeague >();
	Dictionary< int, FightLeagueContract > m_ContractData = new Dictionary< int, FightLeagueContract >();

	public FightLeagues() {}

	public Dictionary< int, FightLeague > Leagues
	{
		get { return m_Leagues; }
    }
    
    public FightLeague GetLeague( int league )
	{
		if ( m_Leagues.ContainsKey( league ) )
		{
			return m_Leagues[ league ];
		}

		return null;
	}

	public FightLeagueContract GetContractData( int league )
	{
		if ( m_ContractData.ContainsKey( league ) )
		{
			return m_ContractData[ league ];
		}

		return null;
	}

	public int GetTierForLeague( int league ) 
	{
		if ( m_Leagues.ContainsKey( league ) )
		{
			return m_Leagues[ league ].Tier;
		}
		
		return -1;
	}
	
	public int GetRandomRegionForLeague( int league ) 
	{
		if ( m_Leagues.ContainsKey( league ) )
		{
			return m_Leagues[ league ].GetRandomRegion();
		}
		
		return 0;
	}
	
	public float GetBeltRepBonusForLeague( int league ) 
	{
		if ( m_Leagues.ContainsKey( league ) )
		{
			return m_Leagues[ league ].BeltRepBonus;
		}
		
		return 0;
	}


	/// <summary>
	/// Returns the first tier 0 league found in dictionary enumeration order and caches it; while
	/// no tier 0 league exists, the scan repeats on each call and 0 is returned.
	/// </summary>
	public int GetLocalLeagueID()
	{
		if ( m_LocalLeagueID == 0 )
		{
			Dictionary< int, FightLeague >.Enumerator it = m_Leagues.GetEnumerator();
			while ( it.MoveNext() )
			{
				if ( it.Current.Value.Tier == 0 )
				{
					m_LocalLeagueID = it.Current.Key;
					break;
				}
			}
		}

		return m_LocalLeagueID;
	}

	/// <summary>
	/// Picks a uniform index below the league count and returns the key at that position in
	/// enumeration order; an empty table gives 0.
	/// </summary>
	public int GetRandomLeague()
	{
		int val = Random.Range( 0, m_Leagues.Count );

		Dictionary< int, FightLeague >.Enumerator it = m_Leagues.GetEnumerator();
		while ( it.MoveNext() )
		{
			if ( val == 0 )
			{
				return it.Current.Key;
			}
			
			--val;
		}
		
		return 0;
	}

	/// <summary>
	/// Collects every league of the given tier and returns one at random, or 0 when the tier has
	/// none.
	/// </summary>
	public int GetRandomLeagueInTier( int tier )
	{
		List< int > potential = new List< int >();
		Dictionary< int, FightLeague >.Enumerator it = m_Leagues.GetEnumerator();
		while ( it.MoveNext() )
		{
			if ( it.Current.Value.Tier == tier )
			{
				potential.Add( it.Current.Key );
			}
		}

		if ( potential.Count > 0 )
		{
			return potential[ Random.Range( 0, potential.Count ) ];
		}

		return 0;
	}

	/// <summary>
	/// Returns the highest tier among leagues whose minimum level the given level meets, with 0
	/// when nothing higher matches. Example: tiers 1, 2 and 3 with minimum levels 1, 5 and 10 give
	/// tier 2 for level 7.
	/// </summary>
	public int GetTierForFighterLevel( int level )
	{
		int tier = 0;

		Dictionary< int, FightLeague >.Enumerator it = m_Leagues.GetEnumerator();
		while ( it.MoveNext() )
		{
			if ( it.Current.Value.MinLevelForLeague <= level )
			{
				if ( it.Current.Value.Tier > tier )
				{
					tier = it.Current.Value.Tier;
				}
			}
		}

		return tier;
	}

	/// <summary>
	/// Leagues are read before contract data; both are keyed by league id, which GetContractData
	/// looks up the same way as GetLeague.
	/// </summary>
	public void Load( ref BinaryReader br )
	{
		int num_leagues = br.ReadInt32();
        for (int i = 0; i < num_leagues; ++i)
        {
			int id = br.ReadInt32();
			FightLeague fl = new FightLeague();
            fl.Load(ref br);
			m_Leagues.Add( id, fl );
		}

		int num_contracts = br.ReadInt32();
		for ( int i = 0; i < num_contracts; ++i )
		{
			int id = br.ReadInt32();
			FightLeagueContract flc = new FightLeagueContract();
			flc.Load( ref br );
			m_ContractData.Add( id, flc );
		}
	}
}

#endregion

/*===========================================================================================================================================*/
/*------------------------------------														 ------------------------------------*/
/*------------------------------------								FIGHT SYSTEM				 ------------------------------------*/
/*------------------------------------														 ------------------------------------*/
/*===========================================================================================================================================*/

#region FightSystem

// [CSV_LINK(1)] p234_fightchunkpools	on FightBucket and FightTransitionBucket
// [CSV_LINK(1)] p234_fightchunks		on FightChunkPool
public class FightChunkPool : CSVDataBase
{
	/// <summary>
	/// Chunk ids this pool picks from with equal chance; null when the data lists none.
	/// </summary>
	private int[] m_FightChunks = null;
	private int m_Weight = 0;

	public FightChunkPool() {}

	/// <summary>
	/// The fighter is only checked for null; a chunk id is picked at random and looked up in
	/// BalanceDatabase.FightChunks, which returns null for an unknown id.
	/// </summary>
	public FightChunk GetValidFightChunkForFighter( Fighter fighter )
	{
		if ( fighter != null )
		{
			return BalanceDatabase.FightChunks.GetFightChunk( GetRandomFightChunk() );
		}

		return null;
	}

	private int GetRandomFightChunk()
	{
		if ( m_FightChunks != null ) {
			return m_FightChunks[ Random.Range( 0, m_FightChunks.Length ) ];
		}

		// An empty pool gives 0, which yields null from GetFightChunk unless a chunk has id 0.
		return 0;
	}

	public int Weight
	{
		get { return m_Weight; }
	}

	public void Load( ref BinaryReader br )
	{
		int num_chunks = br.ReadInt32();
		if ( num_chunks > 0 )
		{
			m_FightChunks = new int[ num_chunks ];
			for ( int i = 0; i < num_chunks; ++i )
			{
				m_FightChunks[ i ] = br.ReadInt32();
			}
		}

		// The pool's weight follows its chunk list in the stream.
		m_Weight = br.ReadInt32();
	}
}

// [CSV_LINK(2)] p234_fightchunkpools	on FightBucket
// [CSV_LINK(1)] p234_fightbuckets		on FightSystemData
public class FightBucket : CSVDataBase
{
	private EFightLocation m_Location = EFightLocation.Max;
	private EFighterGroundPosition m_AttackerGroundPosition = EFighterGroundPosition.Max;
	/// <summary>
	/// Here each pair holds the weight first and the pool id second, the reverse of the outcome and
	/// region lists.
	/// </summary>
	private List< Pair< int, int > > m_WeightedFightChunkPool = new List< Pair< int, int > >();

	public FightBucket() {}

	/// <summary>
	/// Turns a caller-chosen number into a pool id through running weight totals; no total is
	/// stored, so the caller sets the range. Example: weights 50, 30 and 20 send 0 to 49 to the
	/// first pool, 50 to 79 to the second and 80 to 99 to the third, and 100 or more returns 0.
	/// </summary>
	public int GetPoolID( int val )
	{
		int total_weight = 0;
		for ( int i = 0; i < m_WeightedFightChunkPool.Count; ++i )
		{
			total_weight += m_WeightedFightChunkPool[ i ].First;
			if ( val < total_weight ) {
				return m_WeightedFightChunkPool[ i ].Second;
			}
		}

		return 0;
	}

	public EFightLocation FightLocation
	{
		get { return m_Location; }
	}
	
	public EFighterGroundPosition AttackerGroundPosition
	{
		get { return m_AttackerGroundPosition; }
	}

	public void Load( ref BinaryReader br ) 
	{
		m_Location = (EFightLocation)br.ReadInt32();
		m_AttackerGroundPosition = (EFighterGroundPosition)br.ReadInt32();

		int num_pools = br.ReadInt32();

		for ( int i = 0; i < num_pools; ++i )
		{
			int weight = br.ReadInt32();
			int pool_id = br.ReadInt32();

			m_WeightedFightChunkPool.Add( new Pair<int, int>( weight, pool_id ) );
		}
	}
}

// [CSV_LINK(2)] p234_fightchunkpools on FightChunkPool
// [CSV_LINK(1)] p234_fighttransitionbuckets on FightSystemData
public class FightTransitionBucket : CSVDataBase
{
	private EFightLocation m_From = EFightLocation.Max;
	private EFightLocation m_To = EFightLocation.Max;
	private EFighterGroundPosition m_AttackerGroundPosition = EFighterGroundPosition.Max;
	private List< Pair< int, int > > m_WeightedFightChunkPool = new List< Pair< int, int > >();

	public FightTransitionBucket() {}

	/// <summary>
	/// Same weighted walk as FightBucket.GetPoolID, for a bucket keyed by a move from one location
	/// to another.
	/// </summary>
	public int GetPoolID( int val )
	{
		int total_weight = 0;
		for ( int i = 0; i < m_WeightedFightChunkPool.Count; ++i )
		{
			total_weight += m_WeightedFightChunkPool[ i ].First;
			if ( val < total_weight ) {
				return m_WeightedFightChunkPool[ i ].Second;
			}
		}

		return 0;
	}

	public EFightLocation To
	{
		get { return m_To; }
	}
	public EFightLocation From
	{
		get { return m_From; }
	}
	
	public EFighterGroundPosition AttackerGroundPosition
	{
		get { return m_AttackerGroundPosition; }
	}

	public void Load( ref BinaryReader br ) 
	{
		m_From = (EFightLocation)br.ReadInt32();
		m_To = (EFightLocation)br.ReadInt32();
		m_AttackerGroundPosition = (EFighterGroundPosition)br.ReadInt32();
		int num_pools = br.ReadInt32();

		for ( int i = 0; i < num_pools; ++i )
		{
			int weight = br.ReadInt32();
			int pool_id = br.ReadInt32();

			m_WeightedFightChunkPool.Add( new Pair<int, int>( weight, pool_id ) );
		}
	}
}

public class FightSystemData
{
	private Dictionary< int, FightChunkPool > m_Pools = new Dictionary<int, FightChunkPool>();
	private List< FightBucket > m_Buckets = new List< FightBucket >();
	private List< FightTransitionBucket > m_TransitionBuckets = new List< FightTransitionBucket >();

	public FightSystemData() {}

	public FightChunkPool GetFightChunkPool( int id )
	{
		if ( m_Pools.ContainsKey( id ) )
		{
			return m_Pools[ id ];
		}

		return null;
	}

	/// <summary>
	/// Uses the first bucket that matches location and attacker ground position and whose chosen
	/// pool exists, then returns a random chunk from that pool; pool_picker is the number GetPoolID
	/// turns into a pool id. A null fighter, no matching bucket or no existing pool gives null.
	/// </summary>
	public FightChunk GetFightChunk( Fighter fighter, EFightLocation location, EFighterGroundPosition attacker_ground_pos, int pool_picker )
	{
		if ( fighter != null )
		{
			for ( int i = 0; i < m_Buckets.Count; ++i )
			{
				if ( m_Buckets[ i ].FightLocation == location && m_Buckets[ i ].AttackerGroundPosition == attacker_ground_pos )
				{
					int pool_id = m_Buckets[ i ].GetPoolID( pool_picker );
					if ( m_Pools.ContainsKey( pool_id ) ) 
					{
						return m_Pools[ pool_id ].GetValidFightChunkForFighter( fighter );
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Transition form of GetFightChunk that matches both the from and to locations; it does not
	/// check fighter itself, but the pool returns null for a null fighter.
	/// </summary>
	public FightChunk GetFightChunk( Fighter fighter, EFightLocation location_from, EFightLocation location_to, EFighterGroundPosition attacker_ground_pos, int pool_picker )
	{
		for ( int i = 0; i < m_TransitionBuckets.Count; ++i )
		{
			if ( m_TransitionBuckets[ i ].From == location_from && m_TransitionBuckets[ i ].To == location_to && m_TransitionBuckets[ i ].AttackerGroundPosition == attacker_ground_pos )
			{
				int pool_id = m_TransitionBuckets[ i ].GetPoolID( pool_picker );
				if ( m_Pools.ContainsKey( pool_id ) ) 
				{
					return m_Pools[ pool_id ].GetValidFightChunkForFighter( fighter );
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Reads plain buckets, then transition buckets, then pools by id; pools are only looked up at
	/// draw time, so a bucket may name a pool that appears later in the stream.
	/// </summary>
	public void Load( ref BinaryReader br )
	{
		int num_buckets = br.ReadInt32();
        for (int i = 0; i < num_buckets; ++i)
        {
			FightBucket fcb = new FightBucket();
            fcb.Load(ref br);
			m_Buckets.Add( fcb );
        }

		int num_transition_buckets = br.ReadInt32();
		for ( int i = 0; i < num_transition_buckets; ++i )
		{
			FightTransitionBucket fctb = new FightTransitionBucket();
			fctb.Load( ref br );
			m_TransitionBuckets.Add( fctb );
		}

		int num_pools = br.ReadInt32();
        for (int i = 0; i < num_pools; ++i )
        {
			int id = br.ReadInt32();
			FightChunkPool fcp = new FightChunkPool();
            fcp.Load(ref br);
			m_Pools.Add( id, fcp );
		}
	}
}
#endregion
