/*
 * Holds one fight's result, two fighter IDs and two enums, and writes or reads it on a binary
 * stream; only FightOutcome can change after construction.
 */
using System.IO;

public class StoredFightResult
{
	private uint			m_PlayerFighterID;
	private uint			m_OpponentID;
	private EFightResult	m_FightResult;
	private EFightOutcome	m_FightOutcome;

	public StoredFightResult() {}
	public StoredFightResult( uint player_fighter, uint opponent, EFightResult result, EFightOutcome outcome )
	{
		m_PlayerFighterID	= player_fighter;
		m_OpponentID		= opponent;
		m_FightResult		= result;
		m_FightOutcome		= outcome;
	}

	public uint PlayerFighterID { get { return m_PlayerFighterID; } }
	public uint OpponentID { get { return m_OpponentID; } }
	public EFightResult FightResult { get { return m_FightResult; } }
	public EFightOutcome FightOutcome { get { return m_FightOutcome; } set { m_FightOutcome = value; } }

	/// <summary>
	/// Writes 16 bytes, the two IDs then each enum as a 4-byte int; Load must read them back in
	/// this same order.
	/// </summary>
	public void Save( ref BinaryWriter bw )
	{
		bw.Write( m_PlayerFighterID );
		bw.Write( m_OpponentID );
		bw.Write( (int)m_FightResult );
		bw.Write( (int)m_FightOutcome );
	}

	public void Load( ref BinaryReader br )
	{
		m_PlayerFighterID	= br.ReadUInt32();
		m_OpponentID		= br.ReadUInt32();
		m_FightResult		= (EFightResult)br.ReadInt32();
		m_FightOutcome		= (EFightOutcome)br.ReadInt32();
	}
}
