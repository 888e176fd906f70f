/*
 * Keeps win, loss, draw and no-contest counts, either generated with random extras or updated one
 * fight at a time, and writes or reads them as four Int32 values in a fixed order.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class FightRecord
{
	private int m_Wins;
	private int m_Losses;
	private int m_Draws;
	private int m_NoContests;

	public FightRecord() { }

	// A generated record: every fight of wins + losses may also have produced a draw or a no contest
	public FightRecord( int wins, int losses, float draw_chance, float no_contest_chance )
	{
		m_Wins = wins;
		m_Losses = losses;

		// Each of the wins + losses fights rolls for a draw and for a no contest separately, and
		// these add to their own counts on top of wins and losses; 10 wins, 5 losses and a 0.1
		// draw chance give about 1.5 draws.
		int num_fights = wins + losses;
		for( int i = 0; i < num_fights; ++i )
		{
			if( Random.value < draw_chance )
			{
				m_Draws++;
			}

			if( Random.value < no_contest_chance )
			{
				m_NoContests++;
			}
		}
	}

	/// <summary>
	/// Only wins or losses change; draws and no contests are never updated here.
	/// </summary>
	public void UpdateRecord( bool won )
	{
		if( won )
		{
			m_Wins++;
		}
		else
		{
			m_Losses++;
		}
	}

	public int Wins { get { return m_Wins; } set { m_Wins = value; } }
	public int Losses { get { return m_Losses; } set { m_Losses = value; } }
	public int Draws { get { return m_Draws; } set { m_Draws = value; } }
	public int NoContests { get { return m_NoContests; } set { m_NoContests = value; } }

	public void Save( ref BinaryWriter bw )
	{
		bw.Write( m_Wins );
		bw.Write( m_Losses );
		bw.Write( m_Draws );
		bw.Write( m_NoContests );
	}

	/// <summary>
	/// Reads in the same order Save writes; changing either order misaligns every later read from
	/// the stream.
	/// </summary>
	public void Load( ref BinaryReader br )
	{
		m_Wins = br.ReadInt32();
		m_Losses = br.ReadInt32();
		m_Draws = br.ReadInt32();
		m_NoContests = br.ReadInt32();
	}
}
