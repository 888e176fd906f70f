/*
 * Holds per-weight-class height and age limits read from a binary stream and finds them by weight
 * class. WeightClassBalance.Load reads a record count, then for each record an integer key
 * followed by the six integers that WeightClassData.Load consumes. GetWeightClassData turns an
 * enum value into a key through DataAccessHelper.WeightClassKeyNames and looks it up.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One named integer constant per weight class.
/// </summary>
public class WeightClassKeys
{
	public const int FLYWEIGHT				= 794332299;
	public const int BANTAMWEIGHT			= 1076871945;
	public const int FEATHERWEIGHT			= -204180293;
	public const int LIGHTWEIGHT			= 170620654;
	public const int WELTERWEIGHT			= -188344229;
	public const int MIDDLEWEIGHT			= 1011690605;
	public const int LIGHT_HEAVYWEIGHT		= 921308969;
	public const int HEAVYWEIGHT			= 581429727;
	public const int ATOMWEIGHT_WOMENS		= 1819416766;
	public const int STRAWWEIGHT_WOMENS		= -958747564;
	public const int FLYWEIGHT_WOMENS		= -1987666784;
	public const int BANTAMWEIGHT_WOMENS	= -152142690;
	public const int FEATHERWEIGHT_WOMENS	= 1453301968;
}

public class WeightClassData : CSVDataBase
{
	private int m_HeightMin = 0;
	private int m_HeightMax = 0;
	private int m_StartingAge = 0;
	private int m_MaxStartingAge = 0;
	private int m_MinRetiralAge = 0;
	private int m_MaxRetiralAge = 0;

	public WeightClassData()
	{}

	public int HeightMin { get { return m_HeightMin; } }
	public int HeightMax { get { return m_HeightMax; } }
	public int StartingAge { get { return m_StartingAge; } }
	public int MaxStartingAge { get { return m_MaxStartingAge; } }
	public int MinRetiralAge { get { return m_MinRetiralAge; } }
	public int MaxRetiralAge { get { return m_MaxRetiralAge; } }

	/// <summary>
	/// Reads six 32-bit integers in this fixed order, and the stream must match it field for field;
	/// a stream that ends early makes BinaryReader throw EndOfStreamException.
	/// </summary>
	public void Load( ref BinaryReader br )
	{
		m_HeightMin = br.ReadInt32();
		m_HeightMax = br.ReadInt32();
		m_StartingAge = br.ReadInt32();
		m_MaxStartingAge = br.ReadInt32();
		m_MinRetiralAge = br.ReadInt32();
		m_MaxRetiralAge = br.ReadInt32();
	}
};

public class WeightClassBalance
{
	private Dictionary<int, WeightClassData> m_WCBalance = new Dictionary<int, WeightClassData>();

	public WeightClassBalance()
	{}

	/// <summary>
	/// Returns null when no record was loaded under the class's key, so callers must check the
	/// result.
	/// </summary>
	public WeightClassData GetWeightClassData( WeightClassEnums WC )
	{
		int key_name = DataAccessHelper.WeightClassKeyNames[(int)WC];
		if( m_WCBalance.ContainsKey( key_name ) == true )
			return m_WCBalance[key_name];
		return null;
	}

	/// <summary>
	/// Records are added to the existing dictionary, so a key repeated in the stream or already
	/// present from an earlier Load makes Dictionary.Add throw.
	/// </summary>
	public void Load( ref BinaryReader br )
	{
		// A count of zero or less reads nothing further and leaves the table unchanged.
		int Count = br.ReadInt32();
		for( int i = 0; i < Count; ++i )
		{
			int k = br.ReadInt32();
			WeightClassData d = new WeightClassData();
			d.Load( ref br );
			
			m_WCBalance.Add( k, d );
		}
	}
};
