/*
 * Holds one fight action's health and cardio amounts for both fighters plus their two text lines,
 * all read once from a binary stream.
 */
using System.IO;

// Will contain string and required point removal of the attacker and defender..
public class FightActionSequence : CSVDataBase
{
	private float m_AttackerHealth;
	private float m_AttackerCardio;
	private float m_DefenderHealth;
	private float m_DefenderCardio;
	
	private string m_AttackerString = string.Empty;
	private string m_DefenderString = string.Empty;
	
	public FightActionSequence()
	{
	}
	
	public float AttackerHealth { get { return m_AttackerHealth; } }
	public float AttackerCardio { get { return m_AttackerCardio; } }
	public float DefenderHealth { get { return m_DefenderHealth; } }
	public float DefenderCardio { get { return m_DefenderCardio; } }
	
	/// <summary>
	/// Both strings stay empty until Load runs.
	/// </summary>
	public string AttackerString { get { return m_AttackerString; } }
	public string DefenderString { get { return m_DefenderString; } }
	
	public void Load(ref BinaryReader br)
	{
		// The order is four floats, then two strings; reading them differently misaligns every
		// later record sharing the stream.
		m_AttackerHealth = br.ReadSingle();
		m_AttackerCardio = br.ReadSingle();
		m_DefenderHealth = br.ReadSingle();
		m_DefenderCardio = br.ReadSingle();
		
		m_AttackerString = br.ReadString();
		m_DefenderString = br.ReadString();
	}
}
