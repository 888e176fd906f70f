/*
 * Shows a perk's translated name and its description, with the description's leagueName parameter
 * filled from the given league's name. A null perk leaves both texts unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PerkDescriptionEntry : MonoBehaviour
{
	public TextMeshProUGUI m_Title;
	public TextMeshProUGUI m_Description;

	public void SetPerk(int leagueID, Perk perk)
	{
		if (perk != null)
		{
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Title, perk.Name, true);
			List<Pair<string, string>> parameters = new List<Pair<string, string>>() { new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueName(leagueID, false)) };
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Description, I2.Loc.LocUtils.GetTermTranslationWithParameters(perk.Description, parameters, false), true);
		}
	}
}
