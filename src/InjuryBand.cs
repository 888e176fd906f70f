/*
 * Describes one injury band: the cost to reduce and its target, whether reduction is allowed, a
 * happiness penalty, an optional time-off range and an optional list of injury names. Load reads
 * these in that fixed order. A boolean flag guards the range and a count guards the names.
 * GetTimeOff and GetRandomInjuryName draw random results from this data and fall back to 0 and
 * MIN_PERIOD when the optional parts are absent.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;

public class InjuryBand : CSVDataBase
{
    private const string CATEGORY_PREFIX = "Injuries/";
    private const string MIN_PERIOD = "Injuries/MinimumSuspension";
    private int m_CostToReduce;
    private int m_ReduceTo;
    private bool m_CanReduce;
    private string[] m_InjuryNames;
    private float m_HappinessHit;
    private Pair<int,int> m_TimeOff;

    public InjuryBand()
    {
    }

    public int GetTimeOff()
    {
        if(m_TimeOff != null)
        {
            // The int Random.Range excludes its max, so adding 1 makes the range inclusive.
            // Example: min 2 and max 5 give 2, 3, 4 or 5.
            return UnityEngine.Random.Range(m_TimeOff.First, m_TimeOff.Second + 1);
        }
        return 0;
    }

    public string GetRandomInjuryName()
    {
        if(m_InjuryNames != null && m_InjuryNames.Length > 0)
        {
            // The stored name gets the category prefix, so a stored name "X" returns "Injuries/X".
            return CATEGORY_PREFIX + m_InjuryNames[UnityEngine.Random.Range(0, m_InjuryNames.Length)];
        }
        return MIN_PERIOD;
    }

    public int CostToReduce
    {
        get { return m_CostToReduce; }
    }

    public int ReduceTo
    {
        get { return m_ReduceTo; }
    }

    public bool CanReduce
    {
        get { return m_CanReduce; }
    }

    public float HappinessHit
    {
        get { return m_HappinessHit; }
    }

    public void Load(ref BinaryReader br)
    {
        m_CostToReduce = br.ReadInt32();
        m_ReduceTo = br.ReadInt32();
        m_CanReduce = br.ReadBoolean();
        m_HappinessHit = br.ReadSingle();
        // When the flag is false, no min/max ints follow in the stream and m_TimeOff stays null.
        bool has_timeoff = br.ReadBoolean();
        if(has_timeoff)
        {
            int min = br.ReadInt32();
            int max = br.ReadInt32();
            m_TimeOff = new Pair<int,int>(min,max);
        }

        int num_injury_name = br.ReadInt32();
        // A zero or negative count leaves m_InjuryNames null, and no strings are read.
        if (num_injury_name > 0)
        {

            m_InjuryNames = new string[num_injury_name];
            for (int i = 0; i < num_injury_name; ++i)
            {
                m_InjuryNames[i] = br.ReadString();
            }
        }
    }
}
