/*
 * Holds one career goal: a name, a target range and four float boosts, read from a binary stream.
 * Load reads each field in a fixed order, so the stream must store them in that same order.
 */
using System.IO;

public class CareerGoal : CSVDataBase
{
	private string m_Name = string.Empty;
	private int m_MinTarget;
	private int m_MaxTarget;
	private float m_HappinessBoost;
	private float m_StatBoost;
	private float m_PopularityBoost;
	private float m_GymRep;

	public CareerGoal()
	{
	}

	public string Name { get { return m_Name; } }
	public float HappinessBoost { get { return m_HappinessBoost; } }
	public float StatBoost { get { return m_StatBoost; } }
	public float PopularityBoost { get { return m_PopularityBoost; } }
	public float GymRep { get { return m_GymRep; } }

	public int GetRandomTarget()
	{
		// The integer Random.Range leaves out its upper bound, so the +1 makes m_MaxTarget
		// reachable; for example, min 3 and max 5 give 3, 4 or 5.
		return UnityEngine.Random.Range(m_MinTarget, m_MaxTarget + 1);
	}

	public void Load(ref BinaryReader br)
	{
		m_Name = br.ReadString();
		m_MinTarget = br.ReadInt32();
		m_MaxTarget = br.ReadInt32();
		m_HappinessBoost = br.ReadSingle();
		m_StatBoost = br.ReadSingle();
		m_PopularityBoost = br.ReadSingle();
		m_GymRep = br.ReadSingle();
	}
}
