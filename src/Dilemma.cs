/*
 * Describes one dilemma read from a binary stream: three answer options with happiness and
 * reputation effects, per-fighter-level chances, gating flags and a result hash per option. The
 * constructor fills the options and sets every level chance to 1, so before Load every level
 * passes the roll. Load must read fields in the stream's exact order.
 */
using System;
using UnityEngine;
using System.IO;

public class Dilemma : CSVDataBase
{
	const string PREFIX = "Dilemmas/";

	private int m_TextCategory;
	
	public class OptionData
	{
		public string m_Option = string.Empty;
		public float m_FighterHappinessEffect = 0;
		public float m_RepEffect = 0;
	}
	/// <summary>
	/// Fixed at three entries, matching the three option blocks Load reads.
	/// </summary>
	private OptionData[] m_OptionData = new OptionData[3];
	
#region Results (when accepted)
	/// <summary>
	/// Stays null when the stream gives no results, and GetResultHash then returns 0.
	/// </summary>
	private int[] m_OptionResults;
#endregion Results
	
	// dependant on fighter level
	private float[] m_FighterLevelChance = new float[10];
	
	//chance for the dilemma to apprear at all EXPRESSED AS [0..1]
	private float m_ChanceOfSelection = 0.0f;

	// if this is affecting league rep...otherwise just affecting fighter happiness
	private bool m_AffectLeagueRep = true;
	
	// must have a booked fight to occur
	private bool m_RequireFightBooked = true;

	// number of months needed between same dilemma
	private int m_MinMonthsBetweenUses = 4;
	
	// do we need a speaker to handle the reaction?
	private bool m_RequireCoachSpeaker = false;
	private bool m_FighterResponseTweet = false;
	
	public Dilemma ()
	{
		for(int i = 0; i < m_OptionData.Length;i++)
		{
			m_OptionData[i] = new OptionData();
		}
		for(int i = 0; i < m_FighterLevelChance.Length; i++)
		{
			m_FighterLevelChance[i] = 1.0f;
		}
	}
	
	public int TextCategory {get {return m_TextCategory;}}
	public OptionData[] Options {get {return m_OptionData;}}
	
	public bool AffectLeagueRep {get {return m_AffectLeagueRep;}}
	
	public float ChanceOfSelection {get {return m_ChanceOfSelection;}}
	
	public int MinMonthsBetweenUses {get {return m_MinMonthsBetweenUses;}}
	public bool RequireFightBooked {get {return m_RequireFightBooked;}}
	public bool RequireCoachSpeaker {get {return m_RequireCoachSpeaker;}}
	public bool FighterResponseTweet {get {return m_FighterResponseTweet;}}
	
	public bool DoesFighterOfLevelDoThis(int level)
	{
		// Levels 1 to 10 map to indices 0 to 9, and other levels return false. For example, level
		// 3 with chance 0.25 uses index 2 and passes when the roll is at most 0.25.
		if(level <= 10 && level >= 1 && m_FighterLevelChance.Length >= 10)
		{
			int idx = level -1;
			var val = UnityEngine.Random.value;
			return val <= m_FighterLevelChance[idx];
		}
		return false;
	}
	
	public int GetResultHash(int option)
	{
		// Option must be non-negative; an index past the end of the array also yields 0.
		if(m_OptionResults != null && option < m_OptionResults.Length)
		{
			return m_OptionResults[option];
		}
		return 0;
	}
	
	public void Load( ref BinaryReader br )
    {
        m_TextCategory   = br.ReadInt32();
		
		// Each option block is its text, then its happiness effect, then its reputation effect.
		m_OptionData[0].m_Option = br.ReadString();
		m_OptionData[0].m_FighterHappinessEffect = br.ReadSingle();
		m_OptionData[0].m_RepEffect = br.ReadSingle();
		
		m_OptionData[1].m_Option = br.ReadString();
		m_OptionData[1].m_FighterHappinessEffect = br.ReadSingle();
		m_OptionData[1].m_RepEffect = br.ReadSingle();
		
		m_OptionData[2].m_Option = br.ReadString();
		m_OptionData[2].m_FighterHappinessEffect = br.ReadSingle();
		m_OptionData[2].m_RepEffect = br.ReadSingle();
		
		// Ten chances in level order fill every slot that the level check reads.
		m_FighterLevelChance[0] = br.ReadSingle();
		m_FighterLevelChance[1] = br.ReadSingle();
		m_FighterLevelChance[2] = br.ReadSingle();
		m_FighterLevelChance[3] = br.ReadSingle();
		m_FighterLevelChance[4] = br.ReadSingle();
		m_FighterLevelChance[5] = br.ReadSingle();
		m_FighterLevelChance[6] = br.ReadSingle();
		m_FighterLevelChance[7] = br.ReadSingle();
		m_FighterLevelChance[8] = br.ReadSingle();
		m_FighterLevelChance[9] = br.ReadSingle();
		
		// The flags come next, then the chance and the month gap; swapping any read shifts every
		// later value.
		m_AffectLeagueRep = br.ReadBoolean();
		m_RequireFightBooked = br.ReadBoolean();
		m_RequireCoachSpeaker = br.ReadBoolean();
		m_FighterResponseTweet = br.ReadBoolean();
		m_ChanceOfSelection = br.ReadSingle();
		m_MinMonthsBetweenUses = br.ReadInt32();

        int val = br.ReadInt32();
		if( val > 0 )
		{
			m_OptionResults = new int[val];
			for(int i = 0; i < val; i++)
			{
				m_OptionResults[i] = br.ReadInt32();
			}
		}
	}
}
