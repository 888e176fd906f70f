/*
 * Holds one dorm tier's costs, fighter count and generation tier range read from a binary stream;
 * the name and description come from the level.
 */
using System.IO;

public class Dorm : CSVDataBase
{
	int m_Level;
	int m_MonthlyCost;
	int m_UpgradeCost;
	int m_NumFighters;
	int m_MinTier;
	int m_MaxTier;
	
	public Dorm()
	{
	}
	
	public int Level { get {return m_Level;} }
	public int MonthlyCost { get {return m_MonthlyCost;} }
	public int UpgradeCost { get {return m_UpgradeCost;} }
	
	public int NumberOfFighters { get { return m_NumFighters; } }
	public int MinTierForGeneration { get { return m_MinTier; } }
	public int MaxTierForGeneration { get { return m_MaxTier; } }
	
	public string Name
	{
		get
		{
			// Delegates to BalanceDatabase.DormLevels using this dorm's level.
			return BalanceDatabase.DormLevels.GetNameForLevel(m_Level);
		}
	}
	
	public string Desc
	{
		get
		{
			return BalanceDatabase.DormLevels.GetDescForLevel(m_Level);
		}
	}
	
	public void Load( ref BinaryReader br )
    {
		// Six integers are read in this exact order.
		m_Level 		 	= br.ReadInt32();
		m_MonthlyCost	 	= br.ReadInt32();
		m_UpgradeCost	 	= br.ReadInt32();
		m_NumFighters	 	= br.ReadInt32();
		m_MinTier 		 	= br.ReadInt32();
		m_MaxTier		 	= br.ReadInt32();
	}
}
