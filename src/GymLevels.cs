/*
 * Holds gym levels in load order, so a level number is its list index. MaxLevel is Count minus
 * one, which is -1 before anything is loaded. GetGymLevel returns null out of range. The name and
 * description methods build string keys from the number, for example GymNameLevel_2 for level 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class GymLevels
{
    /// <summary>
    /// A public field, so callers can change the list, and with it MaxLevel and lookups.
    /// </summary>
    public List<GymLevel> m_GymLevels = new List<GymLevel>();
    public GymLevels()
    {
    }

    public int MaxLevel
    {
        get 
        { 
            return m_GymLevels.Count - 1; 
        }
    } 

    public GymLevel GetGymLevel(int level)
    {
        if(level >= 0 && level < m_GymLevels.Count)
        {
            return m_GymLevels[level];
        }
        return null;
    }

    public string GetNameForLevel(int level)
    {
        return "GymNameLevel_" + level.ToString();
    }

    public string GetDescForLevel(int level)
    {
        return "GymDescLevel_" + level.ToString();
    }

    public void Load(ref BinaryReader br)
    {
        int num_levels = br.ReadInt32();
        for(int i = 0; i < num_levels; i++)
        {
            // Appended in stream order, which defines each level's index.
            GymLevel difficulty = new GymLevel();
            difficulty.Load(ref br);
            m_GymLevels.Add(difficulty);
        }
    }
}
