using System.Collections.Generic;

// Commentary lines are stored like tweets: a text tag and how many numbered variants it has
public class FightCommentary
{
	Dictionary<int, Tweet> m_Commentary = new Dictionary<int, Tweet>();

	public FightCommentary()
	{
	}

	public string GetRandomTextTagForFightCommentary(int commentary)
	{
		if (m_Commentary.ContainsKey(commentary))
		{
			return m_Commentary[commentary].GetRandomTextTag();
		}
		return null;
	}

	public void Load(ref System.IO.BinaryReader br)
	{
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			int key = br.ReadInt32();
			Tweet line = new Tweet();
			line.Load(ref br);
			m_Commentary.Add(key, line);
		}
	}
}
