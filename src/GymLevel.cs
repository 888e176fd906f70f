/*
 * Holds one gym level's capacities, costs and prospect archetype ids. Load reads ten int32 values,
 * then the float base reputation, then a counted list of archetype ids. The order must match the
 * writer exactly. GetRandomProspectArchetype picks uniformly from the loaded ids.
 */
using System;
using System.IO;
using UnityEngine;

public class GymLevel : CSVDataBase
{
    private int m_NumFighters;
    private int m_NumCoaches;
    private int m_NumCrossTrainSlots;
    private int m_NumGymUpgradeSlots;
    private int m_NumProspects;
    private int m_MonthlyCost;
    private int m_ProspectMaxTier;
    private int m_NumProspectiveCoaches;
    private int m_UpgradeCost;
    private int m_NumCorporateSponsors;
    private float m_BaseRep;
    /// <summary>
    /// Stays null when the stream's archetype count is zero or negative.
    /// </summary>
    private int[] m_ProspectArchetypes;
	public GymLevel()
    {
	}

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so each index 0 to Length-1 is
    /// equally likely. This needs at least one archetype to have been loaded.
    /// </summary>
    public int GetRandomProspectArchetype()
    {
        return m_ProspectArchetypes[UnityEngine.Random.Range(0, m_ProspectArchetypes.Length)];
    }

    public int NumberOfFighters
    {
        get { return m_NumFighters; }
    }

    public int NumberOfCoaches
    {
        get { return m_NumCoaches; }
    }

    public int NumberOfCrossTrainingSlots
    {
        get { return m_NumCrossTrainSlots; }
    }

    /// <summary>
    /// Backed by the gym upgrade slot count read fourth in Load.
    /// </summary>
    public int NumberOfGymEquipmentSlots
    {
        get { return m_NumGymUpgradeSlots; }
    }

    public int NumProspects
    {
        get { return m_NumProspects; }
    }

    public int MonthlyCost
    {
        get { return m_MonthlyCost; }
    }

    public int ProspectMaxTier
    {
        get { return m_ProspectMaxTier; }
    }

    public int NumProspectiveCoaches
    {
        get { return m_NumProspectiveCoaches; }
    }

    public float BaseRep
    {
        get { return m_BaseRep; }
    }

    public int UpgradeCost
    {
        get { return m_UpgradeCost; }
    }

    public int NumCorporateSponsors
    {
        get { return m_NumCorporateSponsors; }
    }

    public void Load(ref BinaryReader br)
    {
        m_NumFighters = br.ReadInt32();
        m_NumCoaches = br.ReadInt32();
        m_NumCrossTrainSlots = br.ReadInt32();
        m_NumGymUpgradeSlots = br.ReadInt32();
        m_NumProspects = br.ReadInt32();
        m_MonthlyCost = br.ReadInt32();
        m_ProspectMaxTier = br.ReadInt32();
        m_NumProspectiveCoaches = br.ReadInt32();
        m_UpgradeCost = br.ReadInt32();
        m_NumCorporateSponsors = br.ReadInt32();
        // The only float field. It sits between the ten ints and the archetype count, so moving
        // this read misaligns everything after it.
        m_BaseRep = br.ReadSingle();
        int num_prospect_archetypes = br.ReadInt32();
        // The array is allocated only for a positive count. A stream with no archetypes leaves it
        // unset.
        if(num_prospect_archetypes > 0)
        {
            m_ProspectArchetypes = new int[num_prospect_archetypes];
            for(int i = 0; i < num_prospect_archetypes; i++)
            {
                m_ProspectArchetypes[i] = br.ReadInt32();
            }
        }
    }
}
