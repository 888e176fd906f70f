/*
 * Looks up badges by ID. An unknown ID gives null, no effect and no prerequisites met, so an
 * unknown badge is never granted.
 */
using System.Collections.Generic;
using System.IO;

public class Badges
{
	private Dictionary<int, Badge> m_Badges = new Dictionary<int, Badge>();

	public Badges()
	{
	}

	public Badge GetBadge(int badge)
	{
		if (m_Badges.ContainsKey(badge))
		{
			return m_Badges[badge];
		}
		return null;
	}

	public bool HasEffect(int badge, EBadgeEffect effect)
	{
		if (m_Badges.ContainsKey(badge))
		{
			return m_Badges[badge].HasEffect(effect);
		}
		return false;
	}

	public bool HasPrerequisiteForBadge(int badge, Fighter fighter)
	{
		if (m_Badges.ContainsKey(badge))
		{
			return m_Badges[badge].HasPrerequisites(fighter);
		}
		return false;
	}

	public void Load(ref BinaryReader br)
	{
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			int key = br.ReadInt32();
			Badge badge = new Badge();
			badge.Load(ref br);
			// Each badge's ID comes before its data; a repeated ID makes Dictionary.Add throw.
			m_Badges.Add(key, badge);
		}
	}
}
