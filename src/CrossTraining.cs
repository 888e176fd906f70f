/*
 * Holds one cross-training option read from a binary stream: two text tags plus parallel cost and
 * improvement-rate arrays that callers index by the same selection.
 */
using System.IO;

public class CrossTraining : CSVDataBase
{
	private string m_GymNameTag = string.Empty;
	private string m_GymStatAffected = string.Empty;
	private int[] m_Costs;
	private float[] m_ValuesEffects;
	
	public CrossTraining()
	{
	}
	
	public int GetCost(int selection)
	{
		// Selection must run from 0 to the cost count minus one.
		return m_Costs[selection];
	}
	
	public float GetImprovementRate(int selection)
	{
		return m_ValuesEffects[selection];
	}
	
	public string GymNameTag { get { return m_GymNameTag; } }
	public string GymStatAffected { get { return m_GymStatAffected; } }
	
	public int[] Costs { get { return m_Costs; } }
	public float[] ImprovementRates { get { return m_ValuesEffects; } }
	
	public void Load( ref BinaryReader br )
    {
        m_GymNameTag 	= br.ReadString();
		m_GymStatAffected = br.ReadString();
		
		int size = br.ReadInt32();
		// A count of zero or less reads no values and leaves the array null.
		if(size > 0)
		{
			m_Costs = new int[size];
			for(int i = 0; i < size; i++)
			{
				m_Costs[i] = br.ReadInt32();
			}
		}

		size = br.ReadInt32();
		if(size > 0)
		{
			m_ValuesEffects = new float[size];
			for(int i = 0; i < size; i++)
			{
				m_ValuesEffects[i] = br.ReadSingle();
			}
		}
	}
}
