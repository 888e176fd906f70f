using System.Collections.Generic;
using System.IO;

public class BadgePool : CSVDataBase
{
	private int[] m_Badges;
	private int[] m_PrerequisitePools;

	public BadgePool()
	{
	}

	/// <summary>
	/// A pool loaded with no badges keeps m_Badges null and counts as empty.
	/// </summary>
	public int NumberOfBadges { get { return m_Badges != null ? m_Badges.Length : 0; } }

	public int GetRandomBadge()
	{
		// Needs badges; Unity's integer Range excludes the maximum, so the index stays below
		// Length.
		return m_Badges[UnityEngine.Random.Range(0, m_Badges.Length)];
	}

	/// <summary> Whether the fighter has the prerequisites of any badge in this pool </summary>
	public bool HasBadgeFor(Fighter fighter)
	{
		for (int i = 0; i < NumberOfBadges; i++)
		{
			if (BalanceDatabase.Badges.HasPrerequisiteForBadge(m_Badges[i], fighter))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary> A pool with prerequisites is open once a badge has come from one of them </summary>
	public bool HasPrerequisite(ref List<int> pools_used)
	{
		// No prerequisites were loaded, so the pool is always open.
		if (m_PrerequisitePools == null)
		{
			return true;
		}

		for (int i = 0; i < m_PrerequisitePools.Length; i++)
		{
			if (pools_used.Contains(m_PrerequisitePools[i]))
			{
				return true;
			}
		}
		return false;
	}

	public void Load(ref BinaryReader br)
	{
		int count = br.ReadInt32();
		if (count > 0)
		{
			m_Badges = new int[count];
			for (int i = 0; i < count; i++)
			{
				m_Badges[i] = br.ReadInt32();
			}
		}

		count = br.ReadInt32();
		if (count > 0)
		{
			m_PrerequisitePools = new int[count];
			for (int i = 0; i < count; i++)
			{
				m_PrerequisitePools[i] = br.ReadInt32();
			}
		}
	}
}
