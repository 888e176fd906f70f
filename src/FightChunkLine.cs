/*
 * Describes one chunk of fight commentary: a text prefix, a range of line numbers, point and
 * popularity values, optional badge requirements and linked action sequences. CanUse decides
 * whether a fighter may get this chunk, GenerateLine appends a shuffled line number to the prefix,
 * and GetActionSequence resolves the linked ids through BalanceDatabase.ActionSequences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FightChunkLine : CSVDataBase
{
	/** Can contain a badge (used for excluding badges based on levels too**/
	private float m_NonBadgeChance;
	private int m_IndexStart;
	private int m_IndexEnd;
	
	private int m_AttackerPoints;
	private int m_DefenderPoints;
	
	private int m_AttackerPopularity;
	private int m_DefenderPopularity;
	
	private int m_Index = 0;
	/// <summary>
	/// Holds the shuffled line numbers from start to end minus one; m_Index points at the next one
	/// to hand out.
	/// </summary>
	int[] m_RandomIndex;
	int[] m_Badges;
	int[] m_ActionSequence;
	
	string m_Line = string.Empty;
	
	public FightChunkLine()
	{
	}

    public bool CanUse(Fighter fighter)
    {
        if (fighter != null)
        {
            // A null fighter gets false, an empty badge list lets any fighter qualify, and holding
            // any listed badge qualifies at once.
            if( m_Badges == null || m_Badges.Length == 0 )
            {
                return true;
            }
            else
            {
                for( int i = 0 ; i < m_Badges.Length ; i++ )
                {
                    if ( fighter.HasBadge(m_Badges[i]) )
                    {
                        return true;
                    }
                }
                return (UnityEngine.Random.value <= m_NonBadgeChance); // skip over this line..using non badge chance
            }
        }
        return false;
    }
	
	/** FightActionSequence **/
	public void GetActionSequence(ref List<FightActionSequence> action_sequence)
	{
		if(m_ActionSequence != null)
		{
			for(int i = 0; i < m_ActionSequence.Length; i++)
			{
				FightActionSequence as_ = BalanceDatabase.ActionSequences.GetActionSequence(m_ActionSequence[i]);
				if(as_ != null)
				{
					// Appends to the caller's list without clearing it and skips ids that have no
					// record.
					action_sequence.Add(as_);
				}
			}
		}
	}
	
	/// <summary>
	/// End is exclusive, so start 5 and end 8 gives 3 lines.
	/// </summary>
	public int GetNumberOfLines() { return (m_IndexEnd - m_IndexStart); }
	
	public string GenerateLine()
	{
		return m_Line + GetRandomLine().ToString();
	}
	
	private int GetRandomLine()
    {
		int count = m_IndexEnd - m_IndexStart;
		
		if(count == 1)
		{
			return m_IndexStart;
		}
		
		if(m_RandomIndex == null || m_RandomIndex.Length == 0)
		{
			m_RandomIndex = new int[count];
			for(int i = 0; i < count; ++i)
			{
				m_RandomIndex[i] = m_IndexStart + i;
			}
			// Setting the position to count forces a shuffle on first use.
			m_Index = count;
		}
		
        if(m_Index == count)
        {
			if(m_RandomIndex.Length > 2) // don't randomise if only two
			{
				// random index
				int n = m_RandomIndex.Length;
	            // Swaps each slot with a random slot at or before it, since Range(0, n+1) can
	            // return n. With exactly two lines the order stays start, start+1, and the two
	            // alternate.
	            while (n > 1) 
	            {
	                n--;
	                int k = UnityEngine.Random.Range(0, n+1);
					int value = m_RandomIndex[k];
	                m_RandomIndex[k] = m_RandomIndex[n];
	                m_RandomIndex[n] = value;
	            }
			}
            m_Index = 0;	
        }
		
		// Hands out each line once per pass: with 5 to 7, three calls return all three lines, then
		// the array is reshuffled.
		int iIndex = m_RandomIndex[m_Index];
		m_Index ++;
		return iIndex;
	}
	
	public float NonBadgeChance { get {return m_NonBadgeChance;} }
	public int AttackerPoints { get {return m_AttackerPoints;} }
	public int DefenderPoints { get {return m_DefenderPoints;} }
	
	public int AttackerPopularity { get {return m_AttackerPopularity;} }
	public int DefenderPopularity { get {return m_DefenderPopularity;} }
	
	public void Load( ref BinaryReader br )
    {
        m_NonBadgeChance = br.ReadSingle();
		
		m_IndexStart = br.ReadInt32();
		m_IndexEnd = br.ReadInt32();
		m_AttackerPoints = br.ReadInt32();
		m_DefenderPoints = br.ReadInt32();
		m_AttackerPopularity = br.ReadInt32();
		m_DefenderPopularity = br.ReadInt32();
		
		int count = br.ReadInt32 ();
		if(count > 0)
		{
			m_Badges = new int[count];
			for(int i = 0; i < count; i++)
			{
				m_Badges[i] = br.ReadInt32();
			}
		}
		
		count = br.ReadInt32 ();
		if(count > 0)
		{
			m_ActionSequence = new int[count];
			for(int i = 0; i < count; i++)
			{
				m_ActionSequence[i] = br.ReadInt32();
			}
		}
		
		m_Line = br.ReadString ();
	}
}
