/*
 * Stores fighter archetypes keyed by an integer id. Load fills the map from a binary stream, and
 * GetFighterArchetype returns the entry for an id, or null when that id was never loaded.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FighterArchetypes
{
    private Dictionary<int, FighterArchetype> m_Archetypes = new Dictionary<int, FighterArchetype>();
	
    /// <summary> Get archetype by id </summary>
    public FighterArchetype GetFighterArchetype(int archetype_id)
    {
        if(m_Archetypes.ContainsKey(archetype_id))
        {
            return m_Archetypes[archetype_id];
        }
        return null;
    }

    public void Load(ref BinaryReader br)
    {
        int num_archetypes = br.ReadInt32();
        for(int i = 0; i < num_archetypes; i++)
        {
            // Each record is an int32 key followed by the archetype's own fields. Dictionary.Add
            // throws if the stream repeats a key.
            int key = br.ReadInt32();
            FighterArchetype archetypes = new FighterArchetype();
            archetypes.Load(ref br);
            m_Archetypes.Add(key, archetypes);
        }
    }
}
