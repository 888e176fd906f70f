// One row of a player fighter's history: the fighter's single stored result for a month of a league
public class FighterHistoryEntry
{
	private int					m_League;
	private int					m_Month;
	private int					m_Year;
	private int					m_EventNumber;
	private StoredFightResult	m_Result;
	private bool				m_WasTitleFight;
	private bool				m_WasTitleDefence;

	/// <summary>
	/// Only the month's first stored result is used; with no results, Result stays null and
	/// WasTitleDefence stays false.
	/// </summary>
	public FighterHistoryEntry( int league_id, FightResultsForMonth month, bool was_title_fight )
	{
		m_League		= league_id;
		m_Month			= month.Month;
		m_Year			= month.Year;
		m_EventNumber	= month.EventNumber;
		m_WasTitleFight	= was_title_fight;

		if( month.Results.Count > 0 )
		{
			m_Result = month.Results[0];

			// The defence check runs only for title fights whose player fighter is still found;
			// otherwise WasTitleDefence stays false.
			if( was_title_fight )
			{
				PlayerFighterInfo fighter = PlayerData.GetFighter( m_Result.PlayerFighterID );
				if( fighter != null )
				{
					m_WasTitleDefence = fighter.History.IsFightATitleDefence( m_Month, m_Year );
				}
			}
		}
	}

	public int League { get { return m_League; } }
	public int Month { get { return m_Month; } }
	public int Year { get { return m_Year; } }
	/// <summary>
	/// The event number is exposed as its decimal text, e.g. 7 gives "7".
	/// </summary>
	public string Event { get { return m_EventNumber.ToString(); } }
	public StoredFightResult Result { get { return m_Result; } }
	public bool WasTitleFight { get { return m_WasTitleFight; } }
	public bool WasTitleDefence { get { return m_WasTitleDefence; } }
}
