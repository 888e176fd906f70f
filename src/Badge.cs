/*
 * Holds one badge from the balance binary: term keys for its name and two descriptions, a pass-on
 * flag, its effects, and the badge IDs a fighter must already hold. Badges creates one per entry
 * and calls Load on it.
 */
using System.Collections.Generic;
using System.IO;

public class Badge : CSVDataBase
{
	private const string PREFIX = "Badges/";
	private const string FIGHTER_DESC_POSTFIX = "DescFighter";
	private const string COACH_DESC_POSTFIX = "DescCoach";

	private string m_Name = string.Empty;
	private bool m_CanPassOn = false;
	private List<EBadgeEffect> m_Effects = new List<EBadgeEffect>();
	private int[] m_Prerequisites;

	public Badge()
	{
	}

	/// <summary>
	/// These are term keys built from the stored name: "Iron" gives "Badges/Iron" and
	/// "Badges/IronDescFighter".
	/// </summary>
	public string Name { get { return PREFIX + m_Name; } }
	public string DescriptionForFighter { get { return PREFIX + m_Name + FIGHTER_DESC_POSTFIX; } }
	public string DescriptionForCoach { get { return PREFIX + m_Name + COACH_DESC_POSTFIX; } }
	public bool CanPassOn { get { return m_CanPassOn; } }

	public bool HasEffect(EBadgeEffect effect)
	{
		return m_Effects.Contains(effect);
	}

	/// <summary> A badge can only be given to a fighter that already has every badge it builds on </summary>
	public bool HasPrerequisites(Fighter fighter)
	{
		// This stays null when the data lists no prerequisites, so such a badge is open to any
		// fighter.
		if (m_Prerequisites != null)
		{
			for (int i = 0; i < m_Prerequisites.Length; i++)
			{
				if (!fighter.HasBadge(m_Prerequisites[i]))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Reads the name, the flag, a count and that many effect ints, then a count and that many
	/// prerequisite IDs. Effects are appended, so call this on a new Badge.
	/// </summary>
	public void Load(ref BinaryReader br)
	{
		m_Name = br.ReadString();
		m_CanPassOn = br.ReadBoolean();

		int num_effects = br.ReadInt32();
		for (int i = 0; i < num_effects; i++)
		{
			m_Effects.Add((EBadgeEffect)br.ReadInt32());
		}

		int num_prerequisites = br.ReadInt32();
		if (num_prerequisites > 0)
		{
			m_Prerequisites = new int[num_prerequisites];
			for (int i = 0; i < num_prerequisites; i++)
			{
				m_Prerequisites[i] = br.ReadInt32();
			}
		}
	}
}
