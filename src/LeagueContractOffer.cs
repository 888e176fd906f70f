/*
 * Describes one contract offer: pay for the undercard, main card and main event, a fight count, a
 * final-offer flag and a list of perk IDs. Pay is filled from a FightLeagueContract scaled by a
 * percentage. Both the copy constructor and CopyFromOffer give the new offer its own perk list, so
 * perks added later do not reach the source.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueContractOffer
{
	public LeagueContractOffer()
	{
	}

    public LeagueContractOffer(LeagueContractOffer offer)
	{
		m_UnderCardPay = offer.m_UnderCardPay;
		m_MainCardPay = offer.m_MainCardPay;
		m_MainEventPay = offer.m_MainEventPay;
		m_NumFights = offer.m_NumFights;
		m_IsFinalOffer = offer.m_IsFinalOffer;
		m_Perks = new List<int>();
		for(int i = 0; i < offer.Perks.Count; ++i)
		{
			m_Perks.Add(offer.Perks[i]);
		}
	}

    /// <summary>
    /// A null contract leaves all three pays unchanged; otherwise GetPay writes them through ref.
    /// </summary>
    public void SetMoney(FightLeagueContract league_contract_data, float percentage)
    {
        if (league_contract_data != null)
        {
            league_contract_data.GetPay(percentage, ref m_UnderCardPay, ref m_MainCardPay, ref m_MainEventPay);
        }
    }
    
	/// <summary>
	/// A linear scan keeps perk IDs unique, so adding an ID already present does nothing.
	/// </summary>
	public void AddPerk(int perk)
	{
		for(int i = 0; i < m_Perks.Count; ++i)
		{
			if(m_Perks[i] == perk)
			{
				return;
			}
		}
		
		m_Perks.Add(perk);
	}
    
    /// <summary>
    /// A null offer leaves this one untouched; otherwise perks are copied into a new list, so later
    /// AddPerk calls do not affect the source.
    /// </summary>
    public void CopyFromOffer(ref LeagueContractOffer offer)
    {
        if (offer != null)
        {
            m_UnderCardPay = offer.m_UnderCardPay;
            m_MainCardPay = offer.m_MainCardPay;
            m_MainEventPay = offer.m_MainEventPay;
            m_NumFights = offer.m_NumFights;
            m_IsFinalOffer = offer.m_IsFinalOffer;
            m_Perks = new List<int>(offer.Perks);
        }
    }
    
	public int UnderCardPay { get { return m_UnderCardPay; } set { m_UnderCardPay = value; } }
	public int MainCardPay { get { return m_MainCardPay; } set { m_MainCardPay = value; } }
	public int MainEventPay { get { return m_MainEventPay; } set { m_MainEventPay = value; } }
	public int NumFights { get { return m_NumFights; } set { m_NumFights = value; } }
	public bool IsFinalOffer { get { return m_IsFinalOffer; } set { m_IsFinalOffer = value; } }
	public List<int> Perks { get { return m_Perks; } set { m_Perks = value; } }

    /// <summary>
    /// Resolves each perk ID to a name through BalanceDatabase and follows it with ", ", so the
    /// text ends with a trailing separator whenever there is at least one perk.
    /// </summary>
    public override string ToString()
    {
        string perks = string.Empty;
        for(int index = 0; index < m_Perks.Count; ++index)
        {
            perks += BalanceDatabase.Perks.GetPerk(m_Perks[index]).Name;
            perks += ", ";
        }

        return string.Format("[LeagueContractOffer: UnderCardPay={0}, MainCardPay={1}, MainEventPay={2}, NumFights={3}, IsFinalOffer={4}, Perks={5}]", 
                              UnderCardPay, MainCardPay, MainEventPay, NumFights, IsFinalOffer, perks);
    }

	/// <summary>
	/// The pays stay 0 until SetMoney, a copy or a setter fills them.
	/// </summary>
	int m_UnderCardPay = 0;
	int m_MainCardPay = 0;
	int m_MainEventPay = 0;
	List<int> m_Perks = new List<int>();
	int m_NumFights;
	bool m_IsFinalOffer;
}
