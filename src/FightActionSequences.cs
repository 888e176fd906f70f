/*
 * Maps ids to fight action records loaded from a binary stream; unknown ids give null, and a
 * repeated key makes Add throw during Load.
 */
using System.Collections.Generic;
using System.IO;

public class FightActionSequences : object
{
	private Dictionary<int, FightActionSequence> m_ActionSequences = new Dictionary<int, FightActionSequence>();
	
	public FightActionSequences()
	{
		
	}
	
	public FightActionSequence GetActionSequence(int id)
	{
		if(m_ActionSequences.ContainsKey(id))
		{
			return m_ActionSequences[id];
		}
		return null;
	}
	
	public void Load( ref BinaryReader br )
    {
		int cnt = br.ReadInt32 ();
		for(int i = 0; i < cnt; i++)
		{
			int key = br.ReadInt32();
			FightActionSequence fas = new FightActionSequence();
			fas.Load(ref br);
			m_ActionSequences.Add(key, fas);
		}
	}
}
