/*
 * Reads a keyed set of perks from a binary stream and looks them up by int key. Each Perk stores a
 * name and an EPerk type. Its name and description strings are built by adding the Perks/ prefix
 * and, for the description, a Desc suffix.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Perk : CSVDataBase{
	
	private const string PREFIX 		= "Perks/";
	private const string DESC_POSTFIX 	= "Desc";
	
	private string m_Name				= string.Empty;
	
	private EPerk m_PerkType;
	
	public Perk(){

    }

	/// <summary>
	/// For a stored name X these give Perks/X and Perks/XDesc.
	/// </summary>
	public string Name{ get { return (PREFIX + m_Name); } }
	public string Description{ get { return (PREFIX + m_Name + DESC_POSTFIX); } }
    public EPerk PerkType { get { return m_PerkType; } }

    /// <summary>
    /// Reads a string then an Int32, so the stream must hold the fields in exactly that order.
    /// </summary>
    public void Load(ref BinaryReader br)
    {
		m_Name					    = br.ReadString();
		m_PerkType				    = (EPerk)br.ReadInt32();
    }
	
}

public class Perks {
	
    private Dictionary<int, Perk> m_Perks = new Dictionary<int, Perk>();
    private List<int> m_PerkKeys = new List<int>();

	public Perks(){} 

    public Dictionary<int, Perk> GetPerks() { return m_Perks; }

    public List<int> GetPerkKeys() {
        // The key list is filled on the first call that finds perks loaded and is reused after
        // that.
        if(m_PerkKeys.Count == 0 && m_Perks.Count > 0)
        {
            foreach (KeyValuePair<int, Perk> p in m_Perks)
            {
                m_PerkKeys.Add(p.Key);
            }
        }
        return m_PerkKeys;
    }

    public Perk GetPerk(int perk) { 
        if(m_Perks.ContainsKey(perk))
            return m_Perks[perk];
        return null;
    }

    public void Load(ref BinaryReader br)
    {
        int Count = br.ReadInt32();
        for (int i = 0; i < Count; i++)
        {
            int Key = br.ReadInt32();
            Perk p = new Perk();
            p.Load(ref br);
			// Dictionary.Add throws on a repeated key, so each key in the stream must be unique.
			m_Perks.Add(Key, p);
        }
    }
	
}
