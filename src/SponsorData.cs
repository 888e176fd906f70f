/*
 * Holds three int amounts, named for under card, main card and main event, plus a float popularity
 * boost. They are read from a binary stream as three Int32 values then a Single, or set through
 * the properties.
 */
using System.IO;

public class SponsorData {

    private int m_UnderCard = 0;
    private int m_MainCard = 0;
    private int m_MainEvent = 0;
    private float m_PopularityBoost = 0.0f;

	public SponsorData(){ }

	public int UnderCard { get { return m_UnderCard; }  set { m_UnderCard = value; } }
	public int MainCard { get { return m_MainCard; } set { m_MainCard = value; } }
	public int MainEvent { get { return m_MainEvent; } set{ m_MainEvent = value; } }
	public float PopularityBoost { get { return m_PopularityBoost; } set{ m_PopularityBoost = value; } }

    /// <summary>
    /// Load overwrites any values set earlier through the properties.
    /// </summary>
    public void Load(ref BinaryReader br)
    {
        m_UnderCard = (int)br.ReadInt32();
        m_MainCard = (int)br.ReadInt32();
        m_MainEvent = (int)br.ReadInt32();
        m_PopularityBoost = (float)br.ReadSingle();
    }

}
