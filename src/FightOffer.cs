// A fight offered to a player fighter, before it is booked as a BoutAgreement.
// A local league offer has no opponent yet (one is generated on fight night).
public class FightOffer
{
	private Fighter			m_Opponent;
	private int				m_OpponentRank;
	/// <summary>
	/// Stays 0 until GenerateOpponentLevel runs with an opponent present.
	/// </summary>
	private int				m_OpponentLevel;
	private int				m_Month;
	private int				m_Year;
	private ECardPlacement	m_CardPlacement;
	private string			m_Location;
	private int				m_Region;
	private int				m_EventNumber;
	/// <summary>
	/// The constructor does not set this, so it stays false until the setter is used.
	/// </summary>
	private bool			m_IsTitleFight;

	/// <summary>
	/// location is copied into m_Location; the ref parameter is never written to here.
	/// </summary>
	public FightOffer( Fighter opponent, int opponent_rank, int month, int year, ECardPlacement placement, ref string location, int region, int event_number )
	{
		m_Opponent		= opponent;
		m_OpponentRank	= opponent_rank;
		m_Month			= month;
		m_Year			= year;
		m_CardPlacement	= placement;
		m_Location		= location;
		m_Region		= region;
		m_EventNumber	= event_number;
	}

	/// <summary>
	/// Generates the opponent's stats for the tier, then stores the resulting level; does nothing
	/// when there is no opponent.
	/// </summary>
	public void GenerateOpponentLevel( int tier )
	{
		if( m_Opponent != null )
		{
			m_Opponent.GenerateStats( tier );
			m_OpponentLevel = m_Opponent.Level;
		}
	}

	// Soonest fight first
	public static int CompareFightOffers( FightOffer a, FightOffer b )
	{
		// Compares years first, then months, so month 12 of year 1 sorts before month 1 of year 2;
		// the same month and year gives 0.
		if( a.m_Year != b.m_Year )
		{
			return a.m_Year.CompareTo( b.m_Year );
		}

		return a.m_Month.CompareTo( b.m_Month );
	}

	public Fighter Opponent { get { return m_Opponent; } }
	public int OpponentRank { get { return m_OpponentRank; } }
	public int OpponentLevel { get { return m_OpponentLevel; } }
	public int Month { get { return m_Month; } }
	public int Year { get { return m_Year; } }
	public ECardPlacement CardPlacement { get { return m_CardPlacement; } }
	public string Location { get { return m_Location; } }
	public int Region { get { return m_Region; } }
	public int EventNumber { get { return m_EventNumber; } }
	public bool IsTitleFight { get { return m_IsTitleFight; } set { m_IsTitleFight = value; } }
}
