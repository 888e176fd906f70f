/*
 * Fills a sponsor row with the sponsor's name, logo, sponsorship length in fights, a pay amount
 * for each card placement and a signed popularity boost percentage. Everything is looked up by
 * sponsor ID and league. An unknown sponsor ID leaves the row unchanged.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Pairs a card placement with the text that shows the sponsor's pay for it. It is serializable so
/// the list can be set up in the Inspector.
/// </summary>
[Serializable]
public class CardPay
{
    public ECardPlacement m_CardPlacement;
    public TextMeshProUGUI m_Value;
}

public class SponsorListEntry : MonoBehaviour
{
	public TextMeshProUGUI m_SponsorName;
	public TextMeshProUGUI m_NumberOfFightsValue;		
    public Image m_Image;

	public CardPay[] m_Amounts;
    public TextMeshProUGUI m_PopularityBoostValue;

    public string m_PopularityBoostTerm;
	public string m_NumberOfFightsTerm = "SponsorAmountFights";

	public void SetSponsor(int sponsorID, int sponsorShipLength, bool currentSponsor, int currentLeague)
	{
		Sponsor s = BalanceDatabase.Sponsors.GetSponsor(sponsorID);
		if(s != null)
		{
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_SponsorName, BalanceDatabase.Sponsors.GetSponsorName(sponsorID), false);

			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_NumberOfFightsValue, sponsorShipLength.ToString(), true);

			m_Image.sprite = s.GetSponsorLogo();
			if(m_Amounts != null)
			{
				// Each configured placement gets its own pay lookup, and SetupPayAmount skips null
				// entries.
				for (int index = 0; index < m_Amounts.Length; ++index)
				{
					SetupPayAmount(m_Amounts[index], sponsorID, currentLeague);
				}
			}
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_PopularityBoostValue, I2.Loc.LocUtils.GetSignedPercentageStringFromZeroToOne(BalanceDatabase.Sponsors.GetPopularityBoost(sponsorID, currentLeague)), true);
		}
	}

    private void SetupPayAmount(CardPay cardPay, int sponsorID, int currentLeague)
    {
        if (cardPay != null)
        {
            I2.Loc.LocUtils.SetTranslatedStringOnUI(cardPay.m_Value, I2.Loc.LocUtils.GetCostString(BalanceDatabase.Sponsors.GetSponsorPay(sponsorID, currentLeague, cardPay.m_CardPlacement)), true);
        }
    }
}
