/*
 * Keeps dilemmas by id, filled by Load from a count followed by key and record pairs; lookup
 * returns null for unknown ids.
 */
using System.Collections.Generic;
using System.IO;

public class Dilemmas
{
	private Dictionary<int, Dilemma> m_Dilemmas = new Dictionary<int, Dilemma>();
	
	public Dilemmas()
	{
	}
	
	public Dictionary<int, Dilemma> GetDilemmas()
	{
		return m_Dilemmas;
	}
	
	public Dilemma GetDilemma(int dilemma)
	{
		if(m_Dilemmas.ContainsKey(dilemma))
		{
			return m_Dilemmas[dilemma];
		}
		return null;
	}

	public void Load(ref BinaryReader br)
	{
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            int key = br.ReadInt32();
            Dilemma dilemma = new Dilemma();
            dilemma.Load(ref br);
            // A repeated key makes Add throw, ending the load.
            m_Dilemmas.Add(key, dilemma);
        }
	}
}
