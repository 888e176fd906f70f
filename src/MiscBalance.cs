/*
 * Stores tunable balance values in two maps, one of floats and one of ints, each keyed by an
 * int32. Save and Load share one layout: a count followed by key/value pairs for floats, then a
 * count followed by pairs for ints. This lets a saved stream be read back by Load. The getters
 * return the caller's default for an absent key, so a missing entry never fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class MiscBalance
{
    private Dictionary<int, float> m_MiscBalanceFloat = new Dictionary<int, float>();
    private Dictionary<int, int> m_MiscBalanceInt = new Dictionary<int, int>();

    // Keys (hash of the name) read by PlayerGymSettings
    public const int ProspectScoutedInfluencedMatchupPercent = 867942629;
    public const int ProspectScoutedAccurateMatchupPercent = 349704010;
    public const int FighterMinCareerLength = -106665703;
    public const int CoachHireChangeOnBestStat = -160483371;
    public const int CoachReleaseChangeOnBestStat = -1480782476;
    public const int FightersInInjuryReturnTrainingEffectiveness = -878467966;
    public const int FighterMinTrainingEffectivenessAtLowHappiness = -1918456267;
    public const int FighterMaxTrainingEffectivenessAtHighHappiness = -1364961803;
    public const int GoodStudentCrossTrainingBonus = -1314811325;
    public const int FighterUntrainedStatDecayPercent = -1672366704;
    public const int FighterInjuredStatDecayPercent = 2046554563;
    public const int GymRepFromPops_Min = -1892805471;
    public const int GymRepFromPops_Max = -1892805709;

	public MiscBalance()
    {
	}

    /// <summary>
    /// Returns the stored float when present, otherwise default_val unchanged.
    /// </summary>
    public float GetMiscBalanceFloat(int key, float default_val)
    {
        if(m_MiscBalanceFloat.ContainsKey(key))
        {
            return m_MiscBalanceFloat[key];
        }
        return default_val;
    }

    public int GetMiscBalanceInt(int key, int default_val)
    {
        if(m_MiscBalanceInt.ContainsKey(key))
        {
            return m_MiscBalanceInt[key];
        }
        return default_val;
    }

    public void Save(ref BinaryWriter bw)
    {
        // The Count is written first so Load knows how many pairs to read. Entries follow in
        // dictionary enumeration order, which Load does not depend on.
        bw.Write(m_MiscBalanceFloat.Count);
        foreach(var pair in m_MiscBalanceFloat)
        {
            bw.Write(pair.Key);
            // The float value is written with the single-precision overload, matching ReadSingle
            // in Load.
            bw.Write(pair.Value);
        }

        bw.Write(m_MiscBalanceInt.Count);
        foreach(var pair in m_MiscBalanceInt)
        {
            bw.Write(pair.Key);
            // Int values are written as int32, matching ReadInt32 in Load's second loop.
            bw.Write(pair.Value);
        }
    }

    public void Load(ref BinaryReader br)
    {
        int num_floats = br.ReadInt32();
        for(int i = 0; i < num_floats; i++)
        {
            int key = br.ReadInt32();
            float val = br.ReadSingle();
            // Load adds to the existing maps without clearing them. A key already present makes
            // Add throw, for example if Load runs twice on one instance with non-empty data.
            m_MiscBalanceFloat.Add(key, val);
        }

        // The variable is reused for the int section's count, which follows all the float pairs.
        num_floats = br.ReadInt32();
        for(int i = 0; i < num_floats; i++)
        {
            int key = br.ReadInt32();
            int val = br.ReadInt32();
            m_MiscBalanceInt.Add(key, val);
        }
    }
}
