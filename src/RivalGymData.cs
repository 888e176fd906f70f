/*
 * Reads rival gyms from a binary stream, each holding weighted archetype ids, and picks archetypes
 * at random in proportion to their weights. RivalGyms keys the gyms by int and finds the one
 * flagged as default on first request.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class RivalGym : CSVDataBase {
	
	private List<Pair<int, int>> m_WeightedArchetypes;
	private int m_TotalWeight;

    private bool m_Default = false;
	
	public RivalGym(){
		m_WeightedArchetypes = new List<Pair<int, int>>();
		m_TotalWeight = 0;
	}
	
	public int GetRandomArchetype()
	{ 
		// Picks a number below the stored total and walks the running sum of weights. For example,
		// weights 3 and 1 with a total of 4 give the first archetype for 0 to 2 and the second for
		// 3. If no running sum exceeds the number, 0 is returned.
		int rand = Random.Range(0, m_TotalWeight);
		int totalWeight = 0;
		for(int i = 0; i < m_WeightedArchetypes.Count; i++)
		{
			totalWeight += m_WeightedArchetypes[i].Second;
			if( rand < totalWeight )
			{
				return m_WeightedArchetypes[i].First;
			}
		}
		return 0;
	}

    public bool IsDefault { get { return m_Default; } }
	
    public void Load(ref BinaryReader br)
    {
        m_Default = br.ReadBoolean();
        // The total is read from the stream, not summed from the weights that follow.
        m_TotalWeight = (int)br.ReadInt32();

        int Count = br.ReadInt32();
        for (int i = 0; i < Count; i++)
        {
            int archetype = br.ReadInt32();
            int weight = br.ReadInt32();
            m_WeightedArchetypes.Add(new Pair<int, int>(archetype, weight));
        }
    }
	
}

public class RivalGyms {

    private int m_DefaultGymKey;
    private Dictionary<int, RivalGym> m_Gyms = new Dictionary<int, RivalGym>();
	
	public RivalGyms() {}

    public RivalGym GetDefaultGym() {

        // Key 0 means not yet found. The scan keeps the last default it meets, and the key is
        // cached once it is nonzero.
        if (m_DefaultGymKey == 0)
        {
            foreach (KeyValuePair<int, RivalGym> p in m_Gyms)
            {
                if (p.Value.IsDefault)
                    m_DefaultGymKey = p.Key;
            }
        }

        // If no gym is flagged default and key 0 is absent, this indexer throws
        // KeyNotFoundException.
        return m_Gyms[m_DefaultGymKey];
    }

    public RivalGym GetGym(int id) {

        if (m_Gyms.ContainsKey(id))
            return m_Gyms[id];

        return null;
    }

    public void Load(ref BinaryReader br)
    {
        int Count = br.ReadInt32();
        for (int i = 0; i < Count; i++)
        {
            int Key = br.ReadInt32();
            RivalGym val = new RivalGym();
            val.Load(ref br);
            m_Gyms.Add(Key, val);
        }
    }
}
