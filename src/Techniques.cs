/*
 * Reads fighting techniques from a binary stream, grouped by technique type, and decides which
 * ones a fighter may perform. AvailableTechniques.Load reads a type count and then, for each type,
 * its techniques, each parsed by Technique.Load in a fixed field order. Selection asks each
 * technique whether a fighter qualifies, either through a badge it holds or through a random
 * non-badge chance, and returns the prefixed name string.
 */
using UnityEngine;
using System.Collections.Generic;

public class Technique : CSVDataBase
{
	private const string 		gDescPostFix = "Desc";
	public static string 		gPrefix = "Techniques/";
	
	private int[]				m_Badges;
	private float				m_NonBadgeChance;
	private string				m_Name = string.Empty;
	private int					m_ID;
	private bool				m_CanKO;
	
	public Technique()
	{
	}

	public string Name
	{
		// Returns the prefixed key, while ID hashes the raw unprefixed name.
		get { return gPrefix + m_Name; }
	}
	
	public string Description
	{
		get { return gPrefix + m_Name + gDescPostFix; }
	}
	
	public int ID
	{
		get 
		{ 
			// The hash is computed lazily on first read, with 0 meaning not yet computed.
			if (m_ID == 0)
			{
				m_ID = NamedStrings.GetHashCode(m_Name);
			}
			
			return m_ID; 
		}
	}

	public bool FightCanUseTechnique(Fighter fighter, bool will_KO, bool game_plan_screen = false)
	{		
		// A null fighter falls through to false.
		if (fighter != null)
		{
			if (will_KO && !m_CanKO)
			{
				return false;
			}
			
			// A technique with no badge list is usable by any fighter.
			if (m_Badges == null)
			{
				return true;
			}
			
			for (int i = 0; i < m_Badges.Length; ++i)
			{
				if (fighter.HasBadge(m_Badges[i]))
				{
					return true;
				}
			}
			
			// On the game plan screen the random roll is skipped, so only badge holders qualify;
			// elsewhere, with a chance of 0.3, a fighter without badges passes about 30% of calls.
			if (!game_plan_screen)
			{
				return (Random.value < m_NonBadgeChance);
			}
		}
		
		return false;
	}
	
	public bool FightCanEverUseTechnique(Fighter fighter, bool will_KO)
	{
		// True if a badge qualifies, or if the random roll could ever succeed because KO is
		// allowed and the chance is above zero.
		return FightCanUseTechnique(fighter, will_KO, true) || ((!will_KO || m_CanKO) && m_NonBadgeChance > 0.0f);
	}
	
	public void Load(ref System.IO.BinaryReader br)
	{
		m_Name = br.ReadString();
		int badge_count = br.ReadInt32();
		// A count of zero or less leaves m_Badges null, which means the technique is unrestricted.
		if (badge_count > 0)
		{
			m_Badges = new int[badge_count];
			for (int b = 0; b < badge_count; b++)
			{
				m_Badges[b] = br.ReadInt32();
			}
		}
		// Fields must be read in stream order: name, badge count, badges, chance, KO flag.
		m_NonBadgeChance = br.ReadSingle();
		m_CanKO = br.ReadBoolean();
	}
}

public class AvailableTechniques
{
	Dictionary<ETechniqueType, List<Technique>> m_Techniques = new Dictionary<ETechniqueType, List<Technique>>();
	
	public AvailableTechniques()
	{
	}

	public Dictionary<ETechniqueType, List<Technique>> Techniques
	{
		get { return m_Techniques; }
	}

    public Technique GetTechniqueFromID(int techID)
    {
        // Scans every type linearly and returns the first ID match, or null.
        Dictionary<ETechniqueType, List<Technique>>.Enumerator enumerator = m_Techniques.GetEnumerator();
        while (enumerator.MoveNext())
        {
            for (int t = 0; t < enumerator.Current.Value.Count; t++)
            {
                if (enumerator.Current.Value[t].ID == techID)
                {
                    return enumerator.Current.Value[t];
                }  
            }
        }
        return null;
    }
	
	public bool IsTechniqueOfType(ETechniqueType type, int id)
	{
		if (m_Techniques.ContainsKey(type))
		{
			for (int i = 0; i < m_Techniques[type].Count; ++i)
			{
				if (m_Techniques[type][i].ID == id)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public string GetRandomTechniqueForFighter(Fighter fighter, ETechniqueType type, bool will_KO = false)
	{
		if (fighter != null)
		{
			// The Exists check ensures that some technique can pass, so the loop below can end;
			// each retry re-rolls both the index and the chance.
			if (m_Techniques.ContainsKey(type) && m_Techniques[type].Exists(tech => tech.FightCanEverUseTechnique(fighter, will_KO)))
			{
				int c = m_Techniques[type].Count;
				int i = Random.Range(0, c);
				while (!m_Techniques[type][i].FightCanUseTechnique(fighter, will_KO))
				{
					i = Random.Range(0, c);
				}
				
				return m_Techniques[type][i].Name;
			}
		}
		
		return string.Empty;
	}
	
	public void Load(ref System.IO.BinaryReader br)
	{
		int tech_type_count = br.ReadInt32();
		for (int t = 0; t < tech_type_count; t++)
		{
			// Type
			ETechniqueType type = (ETechniqueType)br.ReadInt32();
			// Dictionary.Add throws if a type repeats in the stream or Load runs twice on this
			// instance.
			m_Techniques.Add(type, new List<Technique>());
			
			// Techniques of this type
			int tech_count = br.ReadInt32();
			for (int s = 0; s < tech_count; s++)
			{
				Technique tech_data = new Technique();
				tech_data.Load(ref br);
				m_Techniques[type].Add(tech_data);
			}
		}
	}
}
