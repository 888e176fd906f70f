/*
 * Loads sponsor records from a binary stream into an ID-keyed dictionary and answers pay,
 * popularity-boost, logo and eligibility queries for them. Each Sponsor holds up to five optional
 * per-tier SponsorData records. Sponsors turns a league into a tier through
 * BalanceDatabase.FightLeagues and forwards the query to the matching Sponsor. A tier whose record
 * is null counts as not covered, so queries on it yield false, null or zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sponsor : CSVDataBase
{
	private const string LOGO_FILE = "SponsorLogos";

	private string				m_Name;
	private int					m_Icon;
	/// <summary>
	/// Slots for tiers 0 to 4. Each stays null unless Load read a set flag for it, and that null is
	/// what marks the tier as unsponsored.
	/// </summary>
	private	SponsorData			m_Tier0;
	private	SponsorData			m_Tier1;
	private	SponsorData			m_Tier2;
	private	SponsorData			m_Tier3;
	private	SponsorData			m_Tier4;
	
	public Sponsor()
	{
	}
	
	public bool WillSponsorFighterInTier(int tier)
	{
		switch (tier)
		{
		case 0:
			return (m_Tier0 != null);
		case 1:
			return (m_Tier1 != null);
		case 2:
			return (m_Tier2 != null);
		case 3:
			return (m_Tier3 != null);
		case 4:
			return (m_Tier4 != null);
		}
		
		return false;
	}
	
	public SponsorData GetSponsorData(int tier)
	{
		switch (tier)
		{
		case 0:
			return m_Tier0;
		case 1:
			return m_Tier1;
		case 2:
			return m_Tier2;
		case 3:
			return m_Tier3;
		case 4:
			return m_Tier4;
		}
			
		return null;
	}

	/// <summary>
	/// Returns zero when the tier has no record, is outside 0 to 4, or the placement matches none
	/// of the three cases.
	/// </summary>
	public int GetPay(int tier, ECardPlacement card_placement)
	{
		SponsorData	data = GetSponsorData(tier);
		
		if (data != null)
		{
			switch (card_placement)
			{
			case ECardPlacement.UnderCard:
				return data.UnderCard ;
			case ECardPlacement.MainCard:
				return data.MainCard ;
			case ECardPlacement.MainEvent:
				return data.MainEvent ;
			}
		}
		
		return 0;
	}

	public float GetPopularityBoost(int tier)
	{
		SponsorData	data = GetSponsorData(tier);
		
		if (data != null)
		{
			return data.PopularityBoost;
		}
		
		return 0.0f;
	}

	public Sprite GetSponsorLogo()
	{
		// Loaded from Resources on each call. The as cast gives null if the asset is missing or of
		// another type, and then no logo is returned.
		SponsorLogosScriptableObject container = Resources.Load(LOGO_FILE) as SponsorLogosScriptableObject;

		if (container != null)
		{
			return container.GetLogo(m_Icon);
		}

		return null;
	}

	/// <summary>
	/// Replaces a null slot with an empty SponsorData through the ref and leaves an existing record
	/// untouched.
	/// </summary>
	private void InitialiseSponsorDataIfRequired(ref SponsorData data)
	{
		if (data == null)
		{
			data = new SponsorData();
		}
	}
	
	public string Name
	{
		get { return m_Name; }
	}
	
	/// <summary>
	/// Stream layout is the name, the icon index, then five blocks in tier order. Each block is a
	/// bool flag, followed by a SponsorData record only when the flag is true.
	/// </summary>
	public void Load(ref System.IO.BinaryReader br)
	{
		m_Name		= br.ReadString();
		m_Icon		= br.ReadInt32();
		
		bool	valid_tier;
		
		valid_tier = br.ReadBoolean();
		if (valid_tier)
		{
			m_Tier0	= new SponsorData ();
			m_Tier0.Load (ref br);
		}

		valid_tier = br.ReadBoolean();
		if (valid_tier)
		{
			m_Tier1	= new SponsorData ();
			m_Tier1.Load (ref br);
		}
		
		valid_tier = br.ReadBoolean();
		if (valid_tier)
		{
			m_Tier2	= new SponsorData ();
			m_Tier2.Load (ref br);
		}
		
		valid_tier = br.ReadBoolean();
		if (valid_tier)
		{
			m_Tier3	= new SponsorData ();
			m_Tier3.Load (ref br);
		}
		
		valid_tier = br.ReadBoolean();
		if (valid_tier)
		{
			m_Tier4	= new SponsorData ();
			m_Tier4.Load (ref br);
		}
	}
}

public class Sponsors
{
	Dictionary <int, Sponsor>			m_Sponsors	= new Dictionary <int, Sponsor> ();
	
	public Sponsors()
	{
	}
	
	public Sponsor GetSponsor(int sponsor)
	{
		if (m_Sponsors.ContainsKey(sponsor))
		{
			return m_Sponsors[sponsor];
		}
		return null;
	}
	
	public string GetSponsorName(int sponsor)
	{
		if (m_Sponsors.ContainsKey(sponsor))
		{
			// The stored name is returned with a Sponsors/ prefix, not as read.
			return "Sponsors/" + m_Sponsors[sponsor].Name;
		}
		return null;
	}

	public int GetSponsorPay(int sponsor, int league, ECardPlacement card_placement)
	{
		// A tier of -1 means the league maps to no tier, and the method then pays nothing.
		int	league_tier = BalanceDatabase.FightLeagues.GetTierForLeague(league);
		if (m_Sponsors.ContainsKey(sponsor) && league_tier != -1)
		{
			return m_Sponsors[sponsor].GetPay(league_tier, card_placement);
		}
		return 0;
	}

	public float GetPopularityBoost(int sponsor, int league)
	{
		int	league_tier = BalanceDatabase.FightLeagues.GetTierForLeague(league);
		if (m_Sponsors.ContainsKey(sponsor) && league_tier != -1)
		{
			return m_Sponsors[sponsor].GetPopularityBoost(league_tier);
		}
		return 0.0f;
	}

	public int GetRandomSponsor()
	{
		if (m_Sponsors.Count > 0)
		{
			// Picks a position from 0 to Count-1, since the int overload excludes its upper bound.
			// The loop walks the enumerator to that position and returns its key; an empty
			// dictionary gives 0.
			int	ref_index = UnityEngine.Random.Range(0, m_Sponsors.Count);
			
			Dictionary <int, Sponsor>.Enumerator enumerator = m_Sponsors.GetEnumerator();
			int	index = 0;
			while (enumerator.MoveNext())
			{
				if (index == ref_index)
				{
					return enumerator.Current.Key;
				}
				
				index++;
			}
		}
		return 0;
	}
	
	public List <Pair <int, int>> GetAvailableSponsorsForFighter(PlayerFighterInfo fighter)
	{
		if (fighter != null)
		{
			int	tier = BalanceDatabase.FightLeagues.GetTierForLeague(fighter.CurrentLeague);
			if (tier != -1)
			{	
				List <Pair <int, int>>	ret_array = new List <Pair <int, int>> ();
				
				Dictionary <int, Sponsor>.Enumerator enumerator = m_Sponsors.GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.Value.WillSponsorFighterInTier(tier))
					{
						// Each entry pairs the sponsor ID with a random int from 1 to 5, because
						// the int overload excludes 6.
						Pair <int, int> pair = new Pair <int, int> (enumerator.Current.Key, UnityEngine.Random.Range (1, 6));
						ret_array.Add (pair);
					}
				}
				
				// Random entries are dropped until at most four remain: with six eligible, two
				// random ones are removed.
				while (ret_array.Count > 4)
				{
					ret_array.RemoveAt(UnityEngine.Random.Range(0, ret_array.Count));
				}
				
				return ret_array;
			}
		}
		return null;
	}
	
	public void Load(ref System.IO.BinaryReader br)
	{
		int		sponsor_count = br.ReadInt32();
		for (int s = 0; s < sponsor_count; s++)
		{
			int sponsor_id = br.ReadInt32();
			
			Sponsor	new_sponsor = new Sponsor ();
			new_sponsor.Load (ref br);
			
			// Add throws on a repeated sponsor ID, so IDs in the stream must be unique.
			m_Sponsors.Add (sponsor_id, new_sponsor);
		}
	}
}
