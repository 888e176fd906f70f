/*
 * Holds three weight classes and deals them out for generation in shuffled rounds, so each class
 * comes up once per round before any repeats. Only the three classes go through Save and Load; the
 * shuffle state is rebuilt on the first draw afterwards.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

[System.Serializable]
public class WeightClassSet
{
	public WeightClassEnums[] m_Classes = new WeightClassEnums[3];
	
    private int m_Index;
    private int[] m_RandomIndex;

    public WeightClassSet()
    {
        m_Classes[0] = WeightClassEnums.BantamweightWomens;
        m_Classes[1] = WeightClassEnums.Welterweight;
        m_Classes[2] = WeightClassEnums.LightHeavyweight;
    }

	public WeightClassEnums this[int i]
	{
		get{ return m_Classes[i]; }
		set{ m_Classes[i] = value; }
	}

    public bool IsClassInSet( WeightClassEnums wc )
    {
        return m_Classes[0] == wc || m_Classes[1] == wc || m_Classes[2] == wc;
    }

    public int Count
    {
        get{ return m_Classes.Length; }
    }

    public WeightClassEnums GetWeightClassForGeneration()
    {
        int total_count = m_Classes.Length;

        // The shuffle order holds positions into m_Classes; setting m_Index to the count forces a
        // shuffle on the first draw.
        if (m_RandomIndex == null || m_RandomIndex.Length == 0)
        {
            m_RandomIndex = new int[total_count];
            
            for(int i=0; i<total_count; i++)
            {
                m_RandomIndex[i] = i;
            }

            m_Index = total_count;
        }

        // Once every position has been used, the positions are reshuffled; with three classes the
        // fourth call starts a new round.
        if (m_Index == total_count)
        {
            //Reshuffle
            //Fisher-Yates shuffle 
            // http://stackoverflow.com/questions/273313/randomize-a-listt-in-c-sharp
            int n = m_RandomIndex.Length;
            while (n > 1)
            {
                n--;
                // k ranges over 0 to n inclusive, because the upper bound of this Random.Range is
                // excluded.
                int k = UnityEngine.Random.Range(0, n+1);
                int value = m_RandomIndex[k];
                m_RandomIndex[k] = m_RandomIndex[n];
                m_RandomIndex[n] = value;
            }

            m_Index = 0;
        }

        // Because the order stores positions, sorting or replacing classes mid-round changes what
        // the remaining draws of that round return.
        WeightClassEnums wc = m_Classes[m_RandomIndex[m_Index]];

        m_Index++;

        return wc;
    }


    public void SortWeightClasses()
    {
        Array.Sort(m_Classes);
    }

    public static bool IsWomensDivision( WeightClassEnums weight_class )
    {
        // Relies on every women's class having an enum value at or above AtomweightWomens.
        return (int)weight_class >= (int)WeightClassEnums.AtomweightWomens;
    }

    public void ReplaceWeightClass( WeightClassEnums old_wc, WeightClassEnums new_wc)
    {
        for( int i=0; i<m_Classes.Length; i++)
        {
            if( m_Classes[i] == old_wc)
            {
                m_Classes[i] = new_wc;
            }
        }

        // Every slot equal to old_wc is replaced, then the set is re-sorted by enum value.
        SortWeightClasses();
    }



    public void Save(ref BinaryWriter bw)
	{
	    // Writes exactly three ints, matching the three reads in Load.
	    bw.Write( (int)m_Classes[0] );
	    bw.Write( (int)m_Classes[1] );
	    bw.Write( (int)m_Classes[2] );
	}

	public void Load(ref BinaryReader br)
	{
		m_Classes[0] =  (WeightClassEnums)br.ReadInt32();
        m_Classes[1] = (WeightClassEnums)br.ReadInt32();
        m_Classes[2] = (WeightClassEnums)br.ReadInt32();
	}
}
