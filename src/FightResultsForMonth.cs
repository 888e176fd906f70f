/*
 * Holds the stored fight results of one month and event number, with lookups by player fighter or
 * opponent id, an outcome change for the latest matching pair, and a binary save format of header,
 * count and entries.
 */
using System.Collections.Generic;
using System.IO;

public class FightResultsForMonth
{
	const int MAX_RESULTS = 1000;

	private int						m_Month;
	private int						m_Year;
	private int						m_EventNumber;
	private List<StoredFightResult>	m_Results = new List<StoredFightResult>();

	public FightResultsForMonth() {}
	public FightResultsForMonth( int month, int year, int event_number )
	{
		m_Month			= month;
		m_Year			= year;
		m_EventNumber	= event_number;
	}

	public int Month { get { return m_Month; } }
	public int Year { get { return m_Year; } }
	public int EventNumber { get { return m_EventNumber; } }
	public int NumResults { get { return m_Results.Count; } }
	public List<StoredFightResult> Results { get { return m_Results; } }

	public void AddFightResult( StoredFightResult result )
	{
		m_Results.Add( result );
	}

	public void AddFightResult( uint player_fighter, uint opponent, EFightResult result, EFightOutcome outcome )
	{
		m_Results.Add( new StoredFightResult( player_fighter, opponent, result, outcome ) );
	}

	public void ChangeOutcome( uint player_fighter, uint opponent, EFightOutcome outcome )
	{
		// Searches from the end, so only the most recent result for this fighter pair is changed;
		// no match changes nothing.
		for( int i=m_Results.Count-1; i>=0; i-- )
		{
			if( m_Results[i].PlayerFighterID == player_fighter && m_Results[i].OpponentID == opponent )
			{
				m_Results[i].FightOutcome = outcome;
				return;
			}
		}
	}

	public void RemoveHistoryForPlayerFighter( uint fighter_id )
	{
		m_Results.RemoveAll( item => item.PlayerFighterID == fighter_id );
	}

	/// <summary>
	/// Returns the first result for this player fighter, or null when there is none.
	/// </summary>
	public StoredFightResult GetFightForPlayerFighter( uint fighter_id )
	{
		return m_Results.Find( item => item.PlayerFighterID == fighter_id );
	}

	public bool HasEntryForNonPlayerFighter( uint fighter_id )
	{
		return m_Results.Exists( item => item.OpponentID == fighter_id );
	}

	public void Save( ref BinaryWriter bw )
	{
		bw.Write( m_Month );
		bw.Write( m_Year );
		bw.Write( m_EventNumber );

		// Load reads this count back to know how many entries follow.
		bw.Write( m_Results.Count );
		for( int i=0; i<m_Results.Count; i++ )
		{
			m_Results[i].Save( ref bw );
		}
	}

	public void Load( ref BinaryReader br )
	{
		m_Month			= br.ReadInt32();
		m_Year			= br.ReadInt32();
		m_EventNumber	= br.ReadInt32();

		int count = br.ReadInt32();
		// Counts from 0 to 999 are accepted; anything else throws before any entry is read.
		if( count >= MAX_RESULTS || count < 0 )
		{
			throw new System.ArgumentException("Num entries for stored fight results is too large or negative, save data is misaligned!");
		}

		// Entries are appended to whatever m_Results already holds.
		for( int i=0; i<count; i++ )
		{
			StoredFightResult result = new StoredFightResult();
			result.Load( ref br );
			m_Results.Add( result );
		}
	}
}
