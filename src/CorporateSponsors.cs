/*
 * Stores sponsors by id and randomly offers those a gym level qualifies for, each with a rolled
 * contract length; unknown ids give null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class CorporateSponsors : object
{
	Dictionary<int, CorporateSponsor> m_Sponsors = new Dictionary<int, CorporateSponsor>();
	
	public CorporateSponsors()
	{
	}
	
	public CorporateSponsor GetCorporateSponsor(int sponsor_id)
	{
		if(m_Sponsors.ContainsKey(sponsor_id))
		{
			return m_Sponsors[sponsor_id];
		}
		return null;
	}
	
	public string GetSponsorName(int sponsor)
	{
		if(m_Sponsors.ContainsKey(sponsor))
		{
			// Prefixes the name to form a lookup key, so name X gives Sponsors/X.
			return "Sponsors/" + m_Sponsors[sponsor].Name;
		}
		return null;
	}
	
	public List<Pair<int, int>> GetAvailableSponsors(int num_sponsors, int gymLevel)
	{
		// An empty store returns null, while a store with no eligible sponsors returns an empty
		// list.
		if(m_Sponsors.Count > 0)
		{
			List<Pair<int, int>> result = new List<Pair<int, int>>();
		
			List<int> eligibleSponsors = new List<int>();
		
			foreach( KeyValuePair< int, CorporateSponsor > currentSponsor in m_Sponsors )
			{
				CorporateSponsor sponsor = currentSponsor.Value;
				if(sponsor != null)
				{
					if(sponsor.MinGymLevel <= gymLevel)
					{
						eligibleSponsors.Add(currentSponsor.Key);
					}
				}
			}
		
			for(int i = 0; i < num_sponsors; i++)
			{
				if(eligibleSponsors.Count == 0)
				{
					break;
				}
			
				// Drawing an id and then removing it picks without repeats: with 3 eligible and 5
				// requested, the loop stops after 3 pairs of id and months.
				int idx = UnityEngine.Random.Range(0, eligibleSponsors.Count);
				
				var sponsorID = eligibleSponsors[idx];
				
				result.Add(new Pair<int, int>(sponsorID, m_Sponsors[sponsorID].GetRandomNumberOfMonths()));
				eligibleSponsors.RemoveAt(idx);
			}
		
			return result;
		}
		return null;
	}
	
	public void Load( ref BinaryReader br )
    {
		int cnt = br.ReadInt32 ();
		for(int i = 0; i < cnt; i++)
		{
			int key = br.ReadInt32();
			CorporateSponsor sp = new CorporateSponsor();
			sp.Load(ref br);
			// A repeated key makes Dictionary.Add throw, which aborts the load.
			m_Sponsors.Add(key, sp);
		}
		
	}
}
