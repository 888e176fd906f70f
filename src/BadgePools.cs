/*
 * Keeps badge pools by integer key, filled from a binary stream, and answers each query by passing
 * it to that key's BadgePool. An unknown key reads as an empty pool: zero badges, 0 from a draw,
 * and false from the fighter and prerequisite checks.
 */
using System.Collections.Generic;
using System.IO;

public class BadgePools
{
	private Dictionary<int, BadgePool> m_Pools = new Dictionary<int, BadgePool>();

	public BadgePools()
	{
	}

	public bool DoesPoolHaveBadges(int pool)
	{
		return GetNumberOfBadgesInPool(pool) > 0;
	}

	public int GetNumberOfBadgesInPool(int pool)
	{
		if (m_Pools.ContainsKey(pool))
		{
			return m_Pools[pool].NumberOfBadges;
		}
		return 0;
	}

	public int GetRandomBadgeFromPool(int pool)
	{
		// Guards the draw, because a pool loaded with no badges keeps a null array that
		// GetRandomBadge would index.
		if (DoesPoolHaveBadges(pool))
		{
			return m_Pools[pool].GetRandomBadge();
		}
		return 0;
	}

	public bool HasBadgeForFighter(int pool, Fighter fighter)
	{
		return m_Pools.ContainsKey(pool) && m_Pools[pool].HasBadgeFor(fighter);
	}

	public bool HasPrerequisiteForPool(int pool, ref List<int> pools_used)
	{
		if (m_Pools.ContainsKey(pool))
		{
			return m_Pools[pool].HasPrerequisite(ref pools_used);
		}
		return false;
	}

	public void Load(ref BinaryReader br)
	{
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			int key = br.ReadInt32();
			BadgePool pool = new BadgePool();
			pool.Load(ref br);
			// Add throws if a key repeats.
			m_Pools.Add(key, pool);
		}
	}
}
