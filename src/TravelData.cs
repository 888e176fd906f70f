/*
 * Loads travel cost and stat-effect rows from a binary stream, one per travel distance. It turns a
 * chosen travel and accommodation band into costs and into stat or happiness changes. TravelData
 * looks rows up by the integer value of ETravelDistance, so the rows must be stored in enum order.
 * Costs scale a base amount by a random factor for the band. Effects come from pairing the two
 * bands, and two matching Cheap or Expensive bands are multiplied by EFFECT_MULTIPLIER.
 */
using UnityEngine;
using System.Collections.Generic;

public class TravelDataItem : CSVDataBase
{
	private const float EFFECT_MULTIPLIER = 1.5f;

	private int		m_Travel;
	private int		m_Accommodation;
	private float	m_OffensiveHit;
	private float	m_DefensiveHit;
	private float	m_FitnessHit;
	private float	m_HappinessHit;
	private float	m_OffensiveBoost;
	private float	m_DefensiveBoost;
	private float	m_FitnessBoost;
	private float	m_HappinessBoost;

	public TravelDataItem()
	{
	}
	
	public int GetTravelCost(ETravelCost band)
	{
		switch (band)
		{
		case ETravelCost.Cheap:
			// The float Range is inclusive and the cast truncates, so a base of 200 with a factor
			// of 0.5 gives 100. Any band other than Cheap or Expensive uses a factor of 0.9 to
			// 1.1.
			return (int)((float)m_Travel * UnityEngine.Random.Range(0.4f, 0.6f));;
		
		case ETravelCost.Expensive:
			return (int)((float)m_Travel * UnityEngine.Random.Range(1.4f, 1.6f));;
		
		default:
			return (int)((float)m_Travel * UnityEngine.Random.Range(0.9f, 1.1f));;
		}
	}

	public int GetAccommodationCost(ETravelCost band)
	{
		switch (band)
		{
		case ETravelCost.Cheap:
			return (int)((float)m_Accommodation * UnityEngine.Random.Range(0.4f, 0.6f));;
		
		case ETravelCost.Expensive:
			return (int)((float)m_Accommodation * UnityEngine.Random.Range(1.4f, 1.6f));;
		
		default:
			return (int)((float)m_Accommodation * UnityEngine.Random.Range(0.9f, 1.1f));;
		}
	}
	
	public void GetStatChanges(ETravelCost travel, ETravelCost accommodation, out float offensive, out float defensive, out float fitness)
	{
		// Both Cheap gives the hits times 1.5, both Expensive the boosts times 1.5, and both
		// Standard nothing. One Standard band with Cheap gives the plain hits, and with Expensive
		// the plain boosts. Cheap with Expensive falls to the last branch and gives zero. An
		// m_FitnessHit of 2 becomes 3 when both bands are Cheap.
		if (travel == accommodation)
		{								// Travel and Accommodation match
			if (travel == ETravelCost.Cheap)
			{
				offensive 	= m_OffensiveHit * EFFECT_MULTIPLIER;
				defensive 	= m_DefensiveHit * EFFECT_MULTIPLIER;
				fitness 	= m_FitnessHit * EFFECT_MULTIPLIER;
			}
			else if (travel == ETravelCost.Expensive)
			{
				offensive 	= m_OffensiveBoost * EFFECT_MULTIPLIER;
				defensive 	= m_DefensiveBoost * EFFECT_MULTIPLIER;
				fitness 	= m_FitnessBoost * EFFECT_MULTIPLIER;
			}
			else
			{
				offensive = 0.0f;
				defensive = 0.0f;
				fitness = 0.0f;
			}
		}
		else if ((travel == ETravelCost.Cheap && accommodation == ETravelCost.Standard)
			|| (travel == ETravelCost.Standard && accommodation == ETravelCost.Cheap))
		{
			offensive 	= m_OffensiveHit;
			defensive 	= m_DefensiveHit;
			fitness 	= m_FitnessHit;
		}
		else if ((travel == ETravelCost.Expensive && accommodation == ETravelCost.Standard)
			|| (travel == ETravelCost.Standard && accommodation == ETravelCost.Expensive))
		{
			offensive 	= m_OffensiveBoost;
			defensive 	= m_DefensiveBoost;
			fitness 	= m_FitnessBoost;
		}
		else
		{
			offensive = 0.0f;
			defensive = 0.0f;
			fitness = 0.0f;
		}
	}

	public float GetHappiness(ETravelCost travel, ETravelCost accommodation)
	{
		// Uses the same band pairing as GetStatChanges. Two Standard bands, or a Cheap and
		// Expensive mix, reach the final return of zero.
		if (travel == accommodation)
		{		// Travel and Accommodation match
			if (travel == ETravelCost.Cheap)
			{
				return (m_HappinessHit * EFFECT_MULTIPLIER);
			}
			else if (travel == ETravelCost.Expensive)
			{
				return (m_HappinessBoost * EFFECT_MULTIPLIER);
			}
		}
		else if ((travel == ETravelCost.Cheap && accommodation == ETravelCost.Standard)
			|| (travel == ETravelCost.Standard && accommodation == ETravelCost.Cheap))
		{
			return (m_HappinessHit);
		}
		else if ((travel == ETravelCost.Expensive && accommodation == ETravelCost.Standard)
			|| (travel == ETravelCost.Standard && accommodation == ETravelCost.Expensive))
		{
			return (m_HappinessBoost);
		}
		
		return 0.0f;
	}
	
	public void Load(ref System.IO.BinaryReader br)
	{
		m_Travel 		= br.ReadInt32();
		m_Accommodation	= br.ReadInt32();
		m_OffensiveHit 	= br.ReadSingle();
		m_DefensiveHit 	= br.ReadSingle();
		m_FitnessHit 	= br.ReadSingle();
		m_HappinessHit 	= br.ReadSingle();
		m_OffensiveBoost= br.ReadSingle();
		m_DefensiveBoost= br.ReadSingle();
		m_FitnessBoost 	= br.ReadSingle();
		m_HappinessBoost= br.ReadSingle();
	}
}

public class TravelData
{
	List<TravelDataItem> m_TravelData = new List<TravelDataItem>();

	public TravelData()
	{
	}
	
	public TravelDataItem GetTravelData(ETravelDistance travel_dist)
	{
		int index = (int)travel_dist;
		// An enum value with no row, or a negative one, gives null.
		if (index >= 0 && index < m_TravelData.Count)
		{
			return m_TravelData[index];
		}
		return null;
	}
	
	public void Load(ref System.IO.BinaryReader br)
   	{
		int data_num = br.ReadInt32();
		for (int t = 0; t < data_num; t++)
		{
			TravelDataItem data = new TravelDataItem();
			data.Load(ref br);
			
			m_TravelData.Add(data);
		}
	}
}
