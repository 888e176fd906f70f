/*
 * Maps gym ids to cross-training records loaded from a binary stream; lookup returns null for
 * unknown ids, and Gyms exposes the live dictionary itself.
 */
using System.Collections.Generic;
using System.IO;

public class CrossTrainingGyms : object
{
	private Dictionary<int, CrossTraining> m_TrainingEntries = new Dictionary<int, CrossTraining>();
	
	public CrossTrainingGyms()
	{
		
	}
	
	public Dictionary<int, CrossTraining> Gyms { get { return m_TrainingEntries; } }
	
	public CrossTraining GetCrossTrainingGym(int gymId)
	{
		if( m_TrainingEntries.ContainsKey(gymId) )
		{
			return m_TrainingEntries[gymId];
		}
		return null;
	}
	
	public void Load( ref BinaryReader br )
    {
		int cnt = br.ReadInt32 ();
		for(int i = 0; i < cnt; i++)
		{
			int key = br.ReadInt32();
			CrossTraining ct = new CrossTraining();
			ct.Load(ref br);
			// A repeated key makes Add throw and stops the load.
			m_TrainingEntries.Add(key, ct);
		}
	}
}
