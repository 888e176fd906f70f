/*
 * Shows one corporate sponsor's name, income and sponsorship length, plus its logo sprite, all
 * looked up by ID in the balance database.
 */
using I2.Loc;
using UnityEngine;

using TMPro;

public class CorporateSponsorListEntry : MonoBehaviour
{
    public TextMeshProUGUI m_SponsorName;
    public TextMeshProUGUI m_Amount;
    public TextMeshProUGUI m_NumberOfMonths;

    public UnityEngine.UI.Image m_Image;

    /// <summary>
    /// Term used to format the sponsorship length; because the field is public, a value set in the
    /// inspector replaces this default.
    /// </summary>
    public string m_NumberOfMonthsTerm = "SponsorAmountMonths";


    public void SetSponsor(int sponsorID, int sponsorShipLength, bool currentSponsor)
    {
        CorporateSponsor corpSponsor = BalanceDatabase.CorporateSponsors.GetCorporateSponsor(sponsorID);
        // An unknown ID leaves every field as it was.
        if (corpSponsor != null)
        {
            LocUtils.SetTranslatedStringOnUI(m_SponsorName, BalanceDatabase.CorporateSponsors.GetSponsorName(sponsorID));

            string numberOfMonthsText = LocUtils.GetTermTranslationWithParameters(m_NumberOfMonthsTerm, new System.Collections.Generic.List<string>() { sponsorShipLength.ToString() });
            LocUtils.SetTranslatedStringOnUI(m_NumberOfMonths, numberOfMonthsText);

            LocUtils.SetTranslatedStringOnUI(m_Amount, LocUtils.GetCostString(corpSponsor.Income));

            m_Image.sprite = corpSponsor.GetSponsorLogo();
        }

    }
}
