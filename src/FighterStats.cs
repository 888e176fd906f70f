/*
 * Holds a fighter's stats as a float array indexed by EFighterStats, and the methods taking a
 * single stat ignore any stat at or beyond MAX. SetStat and ImproveStat cap values at 1 and
 * ReduceStat floors them at 0, while AdjustStats adds another set with no cap. DecayStats lowers
 * flagged stats toward a limit and reports each whole-percent change through PlayerData. Save and
 * Load write and read the same fixed order of entries, so the two must stay in step.
 */
using UnityEngine;
using System.IO;
using System;

[System.Serializable]
public class FighterStats
{
	public FighterStats()
	{
	}
	
	/// <summary>
	/// Copies element by element into a new array, so the two instances never share storage; a
	/// source with a null array leaves this one null.
	/// </summary>
	public FighterStats(FighterStats source)
	{
		if (source.m_Stats != null)
		{
			m_Stats = new float[source.m_Stats.Length];
			for (int i = 0; i < m_Stats.Length; ++i)
			{
				m_Stats[i] = source.m_Stats[i];
			}
		}
	}

	/// <summary>
	/// With init true, sizes the array to EFighterStats.MAX and zeroes it; with false, the array
	/// stays null until Stats or Load sets it.
	/// </summary>
	public FighterStats(bool init)
	{
		if(init)
		{
			int maxStats = (int)EFighterStats.MAX;
			m_Stats = new float[maxStats];
			for(int i = 0; i< maxStats; ++i)
			{
				m_Stats[i] = .0f;
			}        
		}
	}

	public void SetStat(EFighterStats stat, float value)
	{
		if(stat < EFighterStats.MAX)
		{
			//Stats range from 0 to 1
			m_Stats[((int)stat)] = Mathf.Min(value, 1f);
		}
	}

	public float GetStatImpl(EFighterStats stat)
	{
		if(stat < EFighterStats.MAX)
		{
			return m_Stats[((int)stat)];
		}

		return 0f;
	}

	/// <summary>
	/// Returns true when the stat was raised or when stat is out of range, and false when it
	/// already sits at or above stat_max. Example: current 0.8, rate 0.3 and stat_max 0.9 give 1.1,
	/// which is capped to 1 and then to 0.9.
	/// </summary>
	public bool ImproveStat(EFighterStats stat, float improvement_rate, float stat_max)
	{
		if(stat < EFighterStats.MAX)
		{
			float current_stat = m_Stats[(int)stat];

			if(current_stat < stat_max)
			{
				current_stat += improvement_rate;
				current_stat = Mathf.Min(current_stat, 1f);
				current_stat = Mathf.Min(current_stat, stat_max);
				m_Stats[(int)stat] = current_stat;

				return true;
			}
		}
		else
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Maps each offensive discipline stat to its defensive pair and back; any other stat yields
	/// MAX, which leaves the per-stat setters unchanged.
	/// </summary>
	public static EFighterStats GetCorrespondingStat(EFighterStats stat)
	{
		switch(stat)
		{
			case EFighterStats.StrikingOffensive:
				return EFighterStats.StrikingDefensive;

			case EFighterStats.StrikingDefensive:
				return EFighterStats.StrikingOffensive;

			case EFighterStats.GrapplingOffensive:
				return EFighterStats.GrapplingDefensive;

			case EFighterStats.GrapplingDefensive:
				return EFighterStats.GrapplingOffensive;

			case EFighterStats.WrestlingOffensive:
				return EFighterStats.WrestlingDefensive;

			case EFighterStats.WrestlingDefensive:
				return EFighterStats.WrestlingOffensive;
		}

		return EFighterStats.MAX;
	}

	public static bool IsDefensiveStat(EFighterStats stat)
	{
		return stat == EFighterStats.StrikingDefensive || stat == EFighterStats.WrestlingDefensive 
			   || stat == EFighterStats.GrapplingDefensive;
	}

	private void ModifyStat(EFighterStats stat, float amount)
	{
		if(stat < EFighterStats.MAX)
		{
			m_Stats[(int)stat] += amount;
		}
	}

	/// <summary>
	/// Subtracts and clamps at zero, so reducing 0.2 by 0.5 leaves 0.
	/// </summary>
	public void ReduceStat(EFighterStats stat, float amount)
	{
		if(stat < EFighterStats.MAX)
		{
			int index = (int)stat;
			m_Stats[index] -= amount;
			if(m_Stats[index] < .0f)
				m_Stats[index] = .0f;
		}
	}

	/// <summary>
	/// Adds the other set's values index by index with no cap, so totals can go above 1.
	/// </summary>
	public void AdjustStats(FighterStats stats)
	{
		int maxStats = (int)EFighterStats.MAX;
		for(int i = 0; i < maxStats; ++i)
		{
			EFighterStats stat = (EFighterStats)i;
			ModifyStat(stat, stats.GetStatImpl(stat));
		}
	}

	public void ReduceStats(FighterStats stats)
	{
		int maxStats = (int)EFighterStats.MAX;
		for(int i = 0; i < maxStats; ++i)
		{
			EFighterStats stat = (EFighterStats)i;
			ReduceStat(stat, stats.GetStatImpl(stat));
		}
	}

	/// <summary>
	/// decay_stat is indexed by stat and needs at least MAX entries; the Injury stat is skipped
	/// while is_injured is set.
	/// </summary>
	public void DecayStats(uint fighter_id, ref bool[] decay_stat, float delta, float limit, bool is_injured)
	{
		int maxStats = (int)EFighterStats.MAX;
		for(int i = 0; i < maxStats; ++i)
		{
			// we do not update injuries here
			if(is_injured && i == ((int)EFighterStats.Injury))
			{
				continue;
			}

			if(decay_stat[i] && m_Stats[i] > limit)
			{
				// Compares floored percentages before and after the decay, so 0.456 decayed by
				// 0.01 to 0.446 reports 45 to 44, while 0.459 decayed to 0.451 reports nothing.
				int pre_decay_value = Mathf.FloorToInt(m_Stats[i] * 100f);

				m_Stats[i] -= delta;
				if(m_Stats[i] < limit)
				{
					m_Stats[i] = limit;
				}

				// only reports changes of value, at an integer level
				int current_value = Mathf.FloorToInt(m_Stats[i] * 100f);
				if(current_value != pre_decay_value)
				{
					PlayerData.AddFighterReport(fighter_id, new FRStatChange((EFighterStats)i, pre_decay_value, current_value));
				}
			}
		}
	}

	public void DebugLogStats()
	{
	}
	
	/// <summary>
	/// Returns and replaces the live array itself, so callers and this instance share it.
	/// </summary>
	public float[] Stats { 
		get {
			return m_Stats; } 
		set {
			m_Stats = value; } 
	}

	/// <summary>
	/// Divides the sum by 0.1 per stat, which gives ten times the mean: seven stats at 0.5 sum to
	/// 3.5, and 3.5 divided by 0.7 gives level 5.
	/// </summary>
	public int GetLevelImpl(bool is_player_fighter)
	{
		float num_stats = .0f;
		float level = .0f;
		for (int i = 0; i < m_Stats.Length; ++i)
		{
			level += m_Stats[i];
			num_stats += .1f;
		}
			
		level /= num_stats;
		int result = Mathf.FloorToInt(level);

		return result;
	}

	/// <summary>
	/// Only a strictly larger value replaces the best, so ties keep the lowest index. When no stat
	/// is above zero, the name keeps its default and 0 is returned.
	/// </summary>
	public int GetBestStatImpl(out string statName, bool is_player_fighter = false)
	{
		statName = "Something went wrong";

		float floatingHold = .0f;
		for (int i=0; i<m_Stats.Length; i++)
		{
			float value = m_Stats[i];
			if (value > floatingHold)
			{
				floatingHold = value;
				statName = System.Enum.GetName(typeof(EFighterStats), (EFighterStats)i);
			}
		}
		
		// Return the number as a percentage value; without taking into account division rates etc.
		return Mathf.FloorToInt(floatingHold * 100f);
	}

	public void Save(ref System.IO.BinaryWriter bw)
	{
		// Writes the first seven entries in index order, and Load reads them back in this same
		// order.
		bw.Write(m_Stats[0]);
		bw.Write(m_Stats[1]);
		bw.Write(m_Stats[2]);
		bw.Write(m_Stats[3]);
		bw.Write(m_Stats[4]);
		bw.Write(m_Stats[5]);
		bw.Write(m_Stats[6]);
	}
	
	public void Load(ref System.IO.BinaryReader br)
	{
		m_Stats = new float[(int)EFighterStats.MAX];
		m_Stats[0] = br.ReadSingle();
		m_Stats[1] = br.ReadSingle();
		m_Stats[2] = br.ReadSingle();
		m_Stats[3] = br.ReadSingle();
		m_Stats[4] = br.ReadSingle();
		m_Stats[5] = br.ReadSingle();
		m_Stats[6] = br.ReadSingle();
	}

	private float[] m_Stats;
}
