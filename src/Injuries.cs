/*
 * Stores injury bands keyed by an int id read from a binary stream. It maps the EInjuryBand values
 * to those ids by hashing fixed names with NamedStrings.GetHashCode. The enum overload finds a
 * band only when the stream's keys equal those hashes. Both lookups return null when the id is
 * absent.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Injuries
{
    private Dictionary<int, InjuryBand> m_Bands = new Dictionary<int, InjuryBand>();
    private Dictionary<EInjuryBand, int> m_EnumLookup = new Dictionary<EInjuryBand, int>();
    public Injuries()
    {
        m_EnumLookup = new Dictionary<EInjuryBand, int>()
        {
            { EInjuryBand.Minimum, NamedStrings.GetHashCode("INJ_MIN") }, 
            { EInjuryBand.Short, NamedStrings.GetHashCode("INJ_SHORT") }, 
            { EInjuryBand.Medium, NamedStrings.GetHashCode("INJ_MEDIUM") }, 
            { EInjuryBand.Long, NamedStrings.GetHashCode("INJ_LONG") }, 
        };
    }

    public InjuryBand GetInjuryBand(EInjuryBand band)
    {
        // The indexer throws KeyNotFoundException for any enum value not among the four mapped in
        // the constructor.
        int id = m_EnumLookup[band];
        if(m_Bands.ContainsKey(id))
        {
            return m_Bands[id];
        }
        return null;
    }

    public InjuryBand GetInjuryBand(int bandID)
    {
        if(m_Bands.ContainsKey(bandID))
        {
            return m_Bands[bandID];
        }
        return null;
    }

    public void Load(ref BinaryReader br)
    {
        int num_bands = br.ReadInt32();
        for(int i = 0; i < num_bands; i++)
        {
            int key = br.ReadInt32();
            InjuryBand difficulty = new InjuryBand();
            difficulty.Load(ref br);
            // Add throws on a repeated key, so each band id must be unique in the stream.
            m_Bands.Add(key, difficulty);
        }
    }
}
