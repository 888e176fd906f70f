/*
 * Describes gym equipment items and a keyed collection of them, both read from a binary stream.
 * GymEquipment.Load reads a count, then for each item an int32 key followed by that item's fields
 * in GymEquipmentItem.Load's fixed order, ending with its stats block. Lookups by key return null
 * when the key is absent.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GymEquipmentItem : CSVDataBase
{
    private const string GYM_EQUIPMENT_PREFIX = "Equipment/";
    
    private string m_Name = string.Empty;
    private string m_Description = string.Empty;
    private string m_Icon = string.Empty;
    private int m_Price;
    private int m_Level;
    private int m_Group;
    private int m_MinGymLevel;
    /// <summary>
    /// Created with the flag true, then filled in place by m_Stats.Load as the last step of Load.
    /// </summary>
    private FighterStats m_Stats = new FighterStats(true);

    public string Name
    {
        get { return m_Name; }
    }

    public string Description
    {
        get { return m_Description; }
    }

    public string Icon
    {
        get { return m_Icon; }
    }

    public int Price
    {
        get { return m_Price; }
    }

    public int Level
    {
        get { return m_Level; }
    }

    public int Group
    {
        get { return m_Group; }
    }

    public int MinGymLevel
    {
        get { return m_MinGymLevel; }
    }

    public FighterStats Stats
    {
        get { return m_Stats; }
    }

    /// <summary>
    /// The reads must follow the writer's field order exactly. Moving any read shifts every later
    /// field, including the stats block and the next item's key.
    /// </summary>
    public void Load(ref BinaryReader br)
    {
        m_Name = br.ReadString();
        m_Description = br.ReadString();
        m_Icon = br.ReadString();
        m_Price = br.ReadInt32();
        m_Level = br.ReadInt32();
        m_Group = br.ReadInt32();
        m_MinGymLevel = br.ReadInt32();
        m_Stats.Load(ref br);
    }
}

public class GymEquipment
{
    private Dictionary<int, GymEquipmentItem> m_GymEquipment = new Dictionary<int, GymEquipmentItem>();

    /// <summary>
    /// Returns the live dictionary rather than a copy, so callers can add or remove entries
    /// directly.
    /// </summary>
    public Dictionary<int, GymEquipmentItem> Equipment
    {
        get { return m_GymEquipment; }
    }

    public GymEquipmentItem GetGymEquipment(int gym_equipment)
    {
        if(m_GymEquipment.ContainsKey(gym_equipment))
        {
            return m_GymEquipment[gym_equipment];
        }
        return null;
    }

    public void Load(ref BinaryReader br)
    {
        int num_equipments = br.ReadInt32();
        for(int i = 0; i < num_equipments; i++)
        {
            int key = br.ReadInt32();
            GymEquipmentItem equipment = new GymEquipmentItem();
            equipment.Load(ref br);
            // Add throws on a repeated key, so each key may appear only once per stream.
            m_GymEquipment.Add(key, equipment);
        }
    }
}
