/*
 * Records one booked fight between the player's fighter and an opponent, plus the travel choices
 * and pre-fight outcomes set later, and writes and reads it as a fixed sequence of binary fields.
 * The constructor copies the offer's details, takes the league from the fighter and may roll
 * whether the opponent misses weight. Fighter and opponent names are resolved on demand from
 * PlayerData and the balance data rather than stored.
 */
using System.IO;
using UnityEngine;

// A booked fight: made from a FightOffer the player accepted, then given travel options on the travel screen.
[System.Serializable]
public class BoutAgreement
{
	/// <summary>
	/// Stored as an ID, not a reference; PlayersFighter looks the fighter up anew on each use.
	/// </summary>
	private uint			m_PlayersFighterID;
	/// <summary>
	/// Zero when the offer had no opponent.
	/// </summary>
	private uint			m_OpponentID;
	private int				m_LeagueID;
	private int				m_DateMonth;
	private int				m_DateYear;
	private int				m_EventNumber;
	private string			m_Location = string.Empty;
	private int				m_Region;
	private ECardPlacement	m_CardPlacement;
	private bool			m_IsTitleFight;
	private bool			m_WasTitleDefence;
	private bool			m_WasInterimTitle;

	/// <summary>
	/// The travel fields stay at their zero values until they are set through the properties below.
	/// </summary>
	private ETravelDistance	m_TravelDistance;
	private ETravelCost		m_TravelOption;
	private int				m_TravelCost;
	private ETravelCost		m_AccomodationOption;
	private int				m_AccomodationCost;
	private ETravelCost		m_CoachesOption;
	private int				m_CoachesCost;

	private bool			m_PlayerFighterMissesWeight;
	private bool			m_OppFighterMissesWeight;
	private bool			m_PlayerFighterFailedDrugTest;
	private bool			m_PlayerFighterSeenMissedWeightTweets;

	public BoutAgreement() { }

	public BoutAgreement( PlayerFighterInfo fighter, FightOffer offer )
	{
		m_PlayersFighterID	= fighter.Fighter.ID;
		m_OpponentID		= offer.Opponent != null ? offer.Opponent.ID : 0;
		// The league comes from the fighter, not the offer, so it is the league the fighter was in
		// at booking.
		m_LeagueID			= fighter.CurrentLeague;
		m_DateMonth			= offer.Month;
		m_DateYear			= offer.Year;
		m_EventNumber		= offer.EventNumber;
		m_Location			= offer.Location;
		m_Region			= offer.Region;
		m_CardPlacement		= offer.CardPlacement;
		m_IsTitleFight		= offer.IsTitleFight;
		m_WasTitleDefence	= offer.IsTitleFight && offer.OpponentRank != 0;		// a title fight against a challenger means our fighter holds the belt

		// The weight miss is rolled once, at booking, and only against a known opponent outside
		// the local league whose tier has data. A chance of 0.1 makes it true about one booking in
		// ten, and a chance of 0 never does; local fights keep it false.
		if( offer.Opponent != null && m_LeagueID != BalanceDatabase.GetLocalLeagueID() )
		{
			TierBalanceData tier_balance = BalanceDatabase.TierBalance.GetTierBalanceData( BalanceDatabase.FightLeagues.GetTierForLeague( m_LeagueID ) );
			if( tier_balance != null )
			{
				m_OppFighterMissesWeight = Random.value < tier_balance.ChanceOfOpponentMissingWeight;
			}
		}
	}

	public string GetEventName()
	{
		string event_name = BalanceDatabase.GetLeagueNameTranslated( m_LeagueID );
		// Local league events carry no number. Other leagues append it, so event 12 shows as the
		// league name followed by " 12".
		if( m_LeagueID != BalanceDatabase.GetLocalLeagueID() )
		{
			event_name += " " + m_EventNumber.ToString();
		}

		return event_name;
	}

	/// <summary>
	/// Looks the opponent up in the fighter's league and weight class, then falls back to the
	/// temporary local opponent if its ID matches. If neither is found, the name is empty.
	/// </summary>
	public string GetOpponentName()
	{
		Fighter opponent = null;
		PlayerFighterInfo fighter = PlayersFighter;

		if( fighter != null && m_OpponentID != 0 )
		{
			opponent = PlayerData.GetNonPlayerFighter( m_OpponentID, m_LeagueID, fighter.Fighter.WeightClass );
		}

		if( opponent == null )
		{
			Fighter temp_opponent = PlayerData.GetTempLocalOpponent();
			if( temp_opponent != null && temp_opponent.ID == m_OpponentID )
			{
				opponent = temp_opponent;
			}
		}

		return opponent != null ? opponent.NameFull : string.Empty;
	}

	public PlayerFighterInfo PlayersFighter { get { return PlayerData.GetFighter( m_PlayersFighterID ); } }
	public uint PlayersFighterID { get { return m_PlayersFighterID; } }
	public uint OpponentID { get { return m_OpponentID; } set { m_OpponentID = value; } }
	public int LeagueID { get { return m_LeagueID; } }
	public int DateMonth { get { return m_DateMonth; } }
	public int DateYear { get { return m_DateYear; } }
	public int EventNumber { get { return m_EventNumber; } }
	public string Location { get { return m_Location; } }
	public int Region { get { return m_Region; } }
	public ECardPlacement CardPlacement { get { return m_CardPlacement; } }
	public bool IsTitleFight { get { return m_IsTitleFight; } set { m_IsTitleFight = value; } }
	public bool WasTitleDefence { get { return m_WasTitleDefence; } set { m_WasTitleDefence = value; } }
	public bool WasInterimTitle { get { return m_WasInterimTitle; } set { m_WasInterimTitle = value; } }

	public ETravelDistance TravelDistance { get { return m_TravelDistance; } set { m_TravelDistance = value; } }
	public ETravelCost TravelOption { get { return m_TravelOption; } set { m_TravelOption = value; } }
	public int TravelCost { get { return m_TravelCost; } set { m_TravelCost = value; } }
	public ETravelCost AccomodationOption { get { return m_AccomodationOption; } set { m_AccomodationOption = value; } }
	public int AccomodationCost { get { return m_AccomodationCost; } set { m_AccomodationCost = value; } }
	public ETravelCost CoachesOption { get { return m_CoachesOption; } set { m_CoachesOption = value; } }
	public int CoachesCost { get { return m_CoachesCost; } set { m_CoachesCost = value; } }

	public bool PlayerFighterMissesWeight { get { return m_PlayerFighterMissesWeight; } set { m_PlayerFighterMissesWeight = value; } }
	/// <summary>
	/// There is no setter, so only the constructor's roll and Load ever set this.
	/// </summary>
	public bool OppFighterMissesWeight { get { return m_OppFighterMissesWeight; } }
	public bool PlayerFighterFailedDrugTest { get { return m_PlayerFighterFailedDrugTest; } set { m_PlayerFighterFailedDrugTest = value; } }
	public bool PlayerFighterSeenMissedWeightTweets { get { return m_PlayerFighterSeenMissedWeightTweets; } set { m_PlayerFighterSeenMissedWeightTweets = value; } }

	/// <summary>
	/// Field order and types must match Load exactly. Enums are written as ints, so their numeric
	/// values must not change between saves.
	/// </summary>
	public void Save( ref BinaryWriter bw )
	{
		bw.Write( m_PlayersFighterID );
		bw.Write( m_OpponentID );
		bw.Write( m_LeagueID );
		bw.Write( m_DateMonth );
		bw.Write( m_DateYear );
		bw.Write( m_EventNumber );
		bw.Write( m_Location );
		bw.Write( m_Region );
		bw.Write( (int)m_CardPlacement );
		bw.Write( m_IsTitleFight );
		bw.Write( m_WasTitleDefence );
		bw.Write( m_WasInterimTitle );

		bw.Write( (int)m_TravelDistance );
		bw.Write( (int)m_TravelOption );
		bw.Write( m_TravelCost );
		bw.Write( (int)m_AccomodationOption );
		bw.Write( m_AccomodationCost );
		bw.Write( (int)m_CoachesOption );
		bw.Write( m_CoachesCost );

		bw.Write( m_PlayerFighterMissesWeight );
		bw.Write( m_OppFighterMissesWeight );
		bw.Write( m_PlayerFighterFailedDrugTest );
		bw.Write( m_PlayerFighterSeenMissedWeightTweets );
	}

	public void Load( ref BinaryReader br )
	{
		m_PlayersFighterID	= br.ReadUInt32();
		m_OpponentID		= br.ReadUInt32();
		m_LeagueID			= br.ReadInt32();
		m_DateMonth			= br.ReadInt32();
		m_DateYear			= br.ReadInt32();
		m_EventNumber		= br.ReadInt32();
		m_Location			= br.ReadString();
		m_Region			= br.ReadInt32();
		m_CardPlacement		= (ECardPlacement)br.ReadInt32();
		m_IsTitleFight		= br.ReadBoolean();
		m_WasTitleDefence	= br.ReadBoolean();
		m_WasInterimTitle	= br.ReadBoolean();

		m_TravelDistance		= (ETravelDistance)br.ReadInt32();
		m_TravelOption			= (ETravelCost)br.ReadInt32();
		m_TravelCost			= br.ReadInt32();
		m_AccomodationOption	= (ETravelCost)br.ReadInt32();
		m_AccomodationCost		= br.ReadInt32();
		m_CoachesOption			= (ETravelCost)br.ReadInt32();
		m_CoachesCost			= br.ReadInt32();

		m_PlayerFighterMissesWeight				= br.ReadBoolean();
		m_OppFighterMissesWeight				= br.ReadBoolean();
		m_PlayerFighterFailedDrugTest			= br.ReadBoolean();
		m_PlayerFighterSeenMissedWeightTweets	= br.ReadBoolean();

		// The month is the only field checked. A value outside 1 to 12 means earlier reads
		// consumed the wrong bytes, so loading stops with an exception rather than keep a corrupt
		// agreement.
		if( m_DateMonth < 1 || m_DateMonth > 12 )
		{
			throw new System.ArgumentException("Booked fight date is out of range, save data is misaligned!");
		}
	}
}
