/*
 * Keeps dorm tiers in load order and looks them up by list position; names and descriptions are
 * keys such as DormNameLevel_2 for level 2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Dorms : object
{
	public List<Dorm> m_Dorms = new List<Dorm>();
	
	public Dorms()
	{
	}
	
	public Dorm GetDormLevel(int level)
	{
		// Out-of-range levels, including negatives, return null.
		if(level >= 0 && level < m_Dorms.Count)
		{
			return m_Dorms[level];
		}
		return null;
	}
	
	public string GetNameForLevel(int level)
	{
		return "DormNameLevel_" + level.ToString();
	}
	
	public string GetDescForLevel(int level)
	{
		return "DormDescLevel_" + level.ToString();
	}
	
	public void Load(ref BinaryReader br)
    {
        int count = br.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
			Dorm dorm = new Dorm();
			dorm.Load(ref br);
			m_Dorms.Add(dorm);
        }
	}
}
