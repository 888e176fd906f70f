/*
 * Holds regions read from a binary stream. Each region has the location codes it contains and the
 * region keys counted as a short or medium trip from it; a separate list holds named regions for
 * menus. Regions answers distance queries from the player's gym, checking PlayerData.GymLocation
 * and GymRegion before falling back to the gym region's own short and medium lists. Location
 * lookups scan every region's contained codes, and location lists are filtered by code length and
 * sorted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Region : CSVDataBase {

    const string ALASKA = "AK";

    /// <summary>
    /// Region keys reached by a short or a medium trip; either array stays null when the stream
    /// gives a count of zero.
    /// </summary>
    private int[] m_Short;
    private int[] m_Medium;

    private string[] m_Contains;

	public Region(){

    }

    public string[] Locations { get { return m_Contains; } }

    /// <summary>
    /// Only locations as long as the first contained entry are searched, plus AK. For example, if
    /// the first entry is a two-letter code, a longer string is rejected without scanning. A match
    /// needs an exact, case-sensitive comparison.
    /// </summary>
    public bool DoesRegionContainLocation(ref string location)
    {
        //NOTE: alaska is the only shortCode that matches the region name and this causes havok!
        if (m_Contains != null && ( location.Length == m_Contains[0].Length || location == ALASKA))
        {
            for (int i = 0; i < m_Contains.Length; i++)
            {
                if (m_Contains[i] == location)
                    return true;
            }
        }
        return false;
    }

    public string GetRandomLocationInRegion()
    {
        if (m_Contains != null)
        {
            // Random.Range with ints excludes the upper bound, so any entry from 0 to Length minus
            // 1 may be picked.
            return m_Contains[Random.Range(0, m_Contains.Length)];
        }
        return null;
    }

    public ETravelDistance GetDistanceToRegion(int region)
    {
        // Short is checked before medium, so a region in both lists counts as short. A region in
        // neither list, or when both lists are null, counts as long.
        if(m_Short != null)
            for (int i = 0; i < m_Short.Length; i++)
                if (m_Short[i] == region)
                    return ETravelDistance.Short;
        if (m_Medium != null)
            for (int i = 0; i < m_Medium.Length; i++)
                if (m_Medium[i] == region)
                    return ETravelDistance.Medium;
        return ETravelDistance.Long;
    }

    /// <summary>
    /// Stream order is fixed: short count and ints, medium count and ints, then location count and
    /// strings.
    /// </summary>
    public void Load(ref BinaryReader br) {

        //travel lists!
        int Count = br.ReadInt32();
        if (Count > 0)
        {
            m_Short = new int[Count];
            for (int i = 0; i < Count; i++)
            {
                m_Short[i] = br.ReadInt32();
            }
        }
        Count = br.ReadInt32();
        if (Count > 0)
        {
            m_Medium = new int[Count];
            for (int i = 0; i < Count; i++)
            {
                m_Medium[i] = br.ReadInt32();
            }
        }

        Count = br.ReadInt32();
        if(Count > 0)
        {
            m_Contains = new string[Count];
            for(int i = 0; i < Count; i++)
            {
                m_Contains[i] = br.ReadString();
            }
        }
    }
}

public class RegionForMenu : CSVDataBase {

    private string[] m_Contains;
    private string m_Name = string.Empty;

    public RegionForMenu() {

    }

    public string Name { get { return m_Name; } }
    public string[] Locations { get { return m_Contains; } }

    public bool DoesRegionContainLocation(ref string location)
    {
        // Unlike Region there is no AK exception, so only locations matching the first entry's
        // length can match.
        if (m_Contains != null && location.Length == m_Contains[0].Length)
        {
            for (int i = 0; i < m_Contains.Length; i++)
            {
                if (m_Contains[i] == location)
                    return true;
            }
        }
        return false;
    }

    public void Load(ref BinaryReader br){

        // Reads the name, then a count and that many location strings.
        m_Name = br.ReadString();

        int Count = br.ReadInt32();
        if(Count > 0)
        {
            m_Contains = new string[Count];
            for(int i = 0; i < Count; i++)
            {
                m_Contains[i] = br.ReadString();
            }
        }
    }

}

public class Regions {

    private Dictionary<int, Region> m_Regions = new Dictionary<int, Region>();
    private List<RegionForMenu> m_MenuRegions = new List<RegionForMenu>();

	public Regions(){

    }

    public List<RegionForMenu> MenuRegions{ get { return m_MenuRegions; } }

    public string GetRandomLocationFromRegion(int region)
    {
        if(m_Regions.ContainsKey(region))
        {
            return m_Regions[region].GetRandomLocationInRegion();
        }
        return null;
    }

    public ETravelDistance GetDistanceToLocation(ref string location, int region)
    {
        // Distances are measured from the player's gym, read from PlayerData on every call.
        int currentRegion = PlayerData.GymRegion;

        // Checks run from nearest to farthest: the same location is Local, the same region is
        // In_Region, then the gym region's short and medium lists decide. If the gym region is not
        // loaded, the answer is Long.
        if (location == PlayerData.GymLocation)
            return ETravelDistance.Local;	
        if (region == currentRegion)
            return ETravelDistance.In_Region;
        if (m_Regions.ContainsKey(currentRegion))
            return m_Regions[currentRegion].GetDistanceToRegion(region);
        
        return ETravelDistance.Long;
    }

    public ETravelDistance GetDistanceToRegion(int region)
    {
        int currentRegion = PlayerData.GymRegion;
        
        if (region == currentRegion)
            return ETravelDistance.In_Region;
        if (m_Regions.ContainsKey(currentRegion))
            return m_Regions[currentRegion].GetDistanceToRegion(region);
        
        return ETravelDistance.Long;
    }
	
	public int GetRegionForLocation(ref string location)
	{
        // Regions are scanned in dictionary order and the first that contains the location wins; 0
        // is returned when none does, so 0 doubles as not found.
        foreach (KeyValuePair<int, Region> p in m_Regions)
        {
            if (p.Value.DoesRegionContainLocation(ref location))
            {
                return p.Key;
            }
        }
		return 0;
	}

    public List<string> GetListOfLocations(int locationKeyLength)
    {
        List<string> l = new List<string>();
        foreach (KeyValuePair<int, Region> p in m_Regions)
        {
            string[] locs = p.Value.Locations;
            if (locs != null)
            {
                for(int i = 0; i < locs.Length; i++)
                {
                    // Only codes whose length equals locationKeyLength are kept; for example, 2
                    // keeps two-letter codes. The result is sorted with the default string
                    // comparer.
                    if (locs[i].Length == locationKeyLength)
                        l.Add(locs[i]);
                }
            }
        }
        l.Sort();
        return l;
    }
	
    public void Load(ref BinaryReader br)
    {
        // Regions come first in the stream, each as a key followed by its fields, and the menu
        // regions follow; Dictionary.Add throws on a repeated key.
        int Count = br.ReadInt32();
        for (int i = 0; i < Count; i++)
        {
            int Key = br.ReadInt32();
            Region r = new Region();
            r.Load(ref br);
			m_Regions.Add(Key, r);
        }

        //menu regions.

        Count = br.ReadInt32();
        if (Count > 0)
        {
            // Capacity is set to the count up front, so the list does not grow while entries are
            // added.
            m_MenuRegions.Capacity = Count;
            for (int i = 0; i < Count; i++)
            {
                RegionForMenu reg = new RegionForMenu();
                reg.Load(ref br);
                m_MenuRegions.Add(reg);
            }
        }
    }
	
}
