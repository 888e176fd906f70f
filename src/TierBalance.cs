/*
 * Loads per-tier balance values from a binary stream and serves random win, loss and injury rolls
 * from them. TierBalance keeps the records in a list whose index is the tier, in the order they
 * were read. GetTierBalanceData returns null for an index outside that list. Each TierBalanceData
 * reads its fields in a fixed order, so the stream must match that order exactly.
 */
using UnityEngine;
using System.Collections.Generic;

public class TierBalanceData : CSVDataBase
{
	private int		m_Level;
	private int		m_MinWins;
	private int		m_MaxWins;
	private int		m_MinLosses;
	private int		m_MaxLosses;
	private int		m_MinRetiralAge;
	private int		m_MaxRetiralAge;
	private int		m_MinRankForPromotion;
	private int		m_Gym;
	private float	m_FighterMinStat;
	private float	m_FighterMaxStat;
	private float	m_ProspectMinStat;
	private float	m_ProspectMaxStat;
	private float	m_MaxPayPercentage;
	private float	m_CoachMinStat;
	private float	m_CoachMaxStat;
	private float	m_ChanceOfBeingCaughtOnPEDs;
	private float	m_ChanceOfOpponentMissingWeight;
	private float	m_ChanceOfOpponentBeingCaughtForPEDS;
	/// <summary>
	/// Thresholds compared in order against a second roll. The field is null when the stream gives
	/// no bands.
	/// </summary>
	private float[]	m_InjuryBands;
	private float	m_InjuryChance;
	

	public TierBalanceData()
	{
	}
	
	public int GetRandomWins()
	{
		// The int overload excludes its upper bound, so adding one makes m_MaxWins reachable: a
		// min of 2 and a max of 5 give 2 to 5.
		return UnityEngine.Random.Range (m_MinWins, m_MaxWins + 1);
	}
	
	public int GetRandomWins(ref AnimationCurve curve)
	{
		if (curve != null)
		{
			// The curve reshapes a uniform roll. Its output is passed with the 0 to 1 and min to
			// max ranges to MathExtensions.ConvertValueToNewRange and rounded. A null curve falls
			// back to the uniform roll.
			float t = curve.Evaluate (Random.value);
			return Mathf.RoundToInt (MathExtensions.ConvertValueToNewRange (t, 0.0f, 1.0f, (float)m_MinWins, (float)m_MaxWins));
		}
		else
		{
			return GetRandomWins();
		}
	}
	
	public int GetRandomLosses()
	{
		return UnityEngine.Random.Range (m_MinLosses, m_MaxLosses + 1);
	}
	
	public int GetRandomLosses(ref AnimationCurve curve)
	{
		if (curve != null)
		{
			float t = curve.Evaluate (Random.value);
			return Mathf.RoundToInt (MathExtensions.ConvertValueToNewRange (t, 0.0f, 1.0f, (float)m_MinLosses, (float)m_MaxLosses));
		}
		else
		{
			return GetRandomLosses();
		}
	}
	
	public EInjuryBand GetRandomInjuryForThisTier()
	{
		// The first roll decides whether there is an injury at all. At or under m_InjuryChance the
		// method goes on; otherwise it returns Minimum.
		float	test_no = Random.value;
		
		EInjuryBand	return_value = EInjuryBand.Minimum;
		
		if (test_no <= m_InjuryChance)
		{
			test_no = Random.value;
			
			// With fewer than two bands the result stays Minimum even after the injury roll
			// passes.
			if (m_InjuryBands != null && m_InjuryBands.Length > 1)
			{
				for (int i = 0; i < m_InjuryBands.Length; i++)
				{
					// The band is set before the test, so the loop ends on the first threshold
					// above the roll. Bands 0.5, 0.8, 1.0 with a roll of 0.6 give (EInjuryBand)2,
					// and a roll above every threshold leaves (EInjuryBand)Length.
					return_value = (EInjuryBand)(i + 1);
					
					float	local_injury_band = m_InjuryBands [i];
					
					if (test_no < local_injury_band)
					{
						break;
					}
				}
			}
		}
		
		return return_value;
	}
	
	public int Level
	{
		get {return m_Level;}
	}
	
	public int MinRetiralAge
	{
		get {return m_MinRetiralAge;}
	}
	
	public int MaxRetiralAge
	{
		get {return m_MaxRetiralAge;}
	}
	
	public int MinRankForPromotion
	{
		get {return m_MinRankForPromotion;}
	}
	
	public int GymID
	{
		get {return m_Gym;}
	}
	
	public float FighterMinStat
	{
		get {return m_FighterMinStat;}
	}
	
	public float FighterMaxStat
	{
		get {return m_FighterMaxStat;}
	}
	
	public float ProspectMinStat
	{
		get {return m_ProspectMinStat;}
	}
	
	public float ProspectMaxStat
	{
		get {return m_ProspectMaxStat;}
	}
	
	public float MaxFighterPayPercentage
	{
		get {return m_MaxPayPercentage;}
	}
	
	public float CoachMinStat
	{
		get {return m_CoachMinStat;}
	}
	
	public float CoachMaxStat
	{
		get {return m_CoachMaxStat;}
	}
	
	public float ChanceOfBeingCaughtOnPEDs
	{
		get {return m_ChanceOfBeingCaughtOnPEDs;}
	}
	
	public float ChanceOfOpponentMissingWeight
	{
		get {return m_ChanceOfOpponentMissingWeight;}
	}
	
	public float ChanceOfOpponentBeingCaughtForPEDS
	{
		get {return m_ChanceOfOpponentBeingCaughtForPEDS;}
	}
	
	public void Load(ref System.IO.BinaryReader br)
   	{
		m_Level 					= br.ReadInt32();
		m_MinWins 					= br.ReadInt32();
		m_MaxWins 					= br.ReadInt32();
		m_MinLosses 				= br.ReadInt32();
		m_MaxLosses 				= br.ReadInt32();
		m_MinRetiralAge				= br.ReadInt32();
		m_MaxRetiralAge				= br.ReadInt32();
		m_MinRankForPromotion		= br.ReadInt32();
		m_Gym						= br.ReadInt32();
		m_FighterMinStat			= br.ReadSingle();
		m_FighterMaxStat			= br.ReadSingle();
		m_ProspectMinStat			= br.ReadSingle();
		m_ProspectMaxStat			= br.ReadSingle();
		m_MaxPayPercentage			= br.ReadSingle();
		m_CoachMinStat				= br.ReadSingle();
		m_CoachMaxStat				= br.ReadSingle();
		m_ChanceOfBeingCaughtOnPEDs	= br.ReadSingle();
		m_ChanceOfOpponentMissingWeight	= br.ReadSingle();
		m_ChanceOfOpponentBeingCaughtForPEDS = br.ReadSingle();
		m_InjuryChance				= br.ReadSingle();
		
		// A count of zero or less reads no floats and leaves m_InjuryBands null.
		int num_injury_bands = br.ReadInt32();
		if (num_injury_bands > 0)
		{
			m_InjuryBands = new float[num_injury_bands];
			for (int i = 0; i < num_injury_bands; ++i)
			{
				m_InjuryBands [i] = br.ReadSingle();
			}
		}
	}
}

public class TierBalance
{
	List<TierBalanceData> m_TierBalance = new List<TierBalanceData>();
	
	public TierBalance()
	{
	}
		
	public TierBalanceData GetTierBalanceData(int tier)
	{
		if (tier >= 0 && tier < m_TierBalance.Count)
		{
			return m_TierBalance [tier];
		}
		
		return null;
	}
		
	public void Load(ref System.IO.BinaryReader br)
   	{
		int num_tiers = br.ReadInt32();
		for (int i = 0; i < num_tiers; i++)
		{
			TierBalanceData	data = new TierBalanceData ();
			data.Load (ref br);
			m_TierBalance.Add (data);
		}
	}
}
