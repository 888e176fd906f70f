/*
 * Reads a count-prefixed list of career goals and gives goals out by index, either random or
 * bounds-checked.
 */
using System.Collections.Generic;
using System.IO;

public class CareerGoals
{
	private List<CareerGoal> m_Goals = new List<CareerGoal>();

	public CareerGoals()
	{
	}

	public int GetRandomCareerGoal()
	{
		// Returns an index, not a goal; with no goals loaded this is 0, which GetCareerGoal turns
		// into null.
		return UnityEngine.Random.Range(0, m_Goals.Count);
	}

	public CareerGoal GetCareerGoal(int index)
	{
		if (index >= 0 && index < m_Goals.Count)
		{
			return m_Goals[index];
		}
		return null;
	}

	public void Load(ref BinaryReader br)
	{
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			CareerGoal goal = new CareerGoal();
			goal.Load(ref br);
			m_Goals.Add(goal);
		}
	}
}
