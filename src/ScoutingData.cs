/*
 * Reads scouting levels from a binary stream into a list kept in stream order. Each level holds a
 * name, minimum and maximum scouted counts, a cost and a chance of success, read in that order.
 */
using System.Collections.Generic;
using System.IO;

public class ScoutingLevel : CSVDataBase{

    private string m_Name = string.Empty;
    private int m_MinScouted = 0;
    private int m_MaxScouted = 0;
    private int m_Cost = 0;
    private float m_ChanceOfSuccess = 0.0f;

	public ScoutingLevel(){

    }

    public string Name { get { return m_Name; } }
    public int MinScouted { get { return m_MinScouted; } }
    public int MaxScouted { get { return m_MaxScouted; } }
    public int Cost { get { return m_Cost; } }
    public float ChanceOfSuccess { get { return m_ChanceOfSuccess; } }

    /// <summary>
    /// Field order is a string, three Int32 values, then a Single; any mismatch with the stream
    /// shifts every later read.
    /// </summary>
    public void Load(ref BinaryReader br)
    {
        m_Name = br.ReadString();
        m_MinScouted = (int)br.ReadInt32();
        m_MaxScouted = (int)br.ReadInt32();
        m_Cost = (int)br.ReadInt32();
        m_ChanceOfSuccess = (float)br.ReadSingle();
    }
}

public class ScoutingData {

    private List<ScoutingLevel> m_Data = new List<ScoutingLevel>();

	public ScoutingData(){

    }

    /// <summary>
    /// Returns the live list, so changes made by a caller are seen by every later reader.
    /// </summary>
    public List<ScoutingLevel> ScoutingLevels { get { return m_Data; } }

    public void Load(ref BinaryReader br)
    {
        int Count = br.ReadInt32();
        for (int i = 0; i < Count; i++)
        {
            ScoutingLevel val = new ScoutingLevel();
            val.Load(ref br);
            m_Data.Add(val);
        }
    }
}
