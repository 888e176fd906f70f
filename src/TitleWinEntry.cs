/*
 * Shows one title-win record. The portrait is regenerated from the record's stored seed, gender
 * and version, then the entry shows the name, league and weight class, using the interim format
 * for interim titles. The date line always starts with the month and year won. The format key, and
 * whether a lost month and year follow, depend on whether the fighter still holds the title, the
 * loss is unknown, or a loss date is known.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using TMPro;

public class TitleWinEntry : MonoBehaviour
{
	const string WON_LOST_FORMAT = "TeamHistoryDateWonLostFormat";
	const string STILL_CHAMP = "TeamHistoryDateStillChampFormat";
	const string UNKNOWN_LOSS = "TeamHistoryDateUnknownLossFormat";
	const string INTERIM_CHAMP_WC_FORMAT = "InterimChampionWeightClassFormat";

	public Portrait m_Portrait;
	public TextMeshProUGUI m_FighterName;
	public TextMeshProUGUI m_League;
	public TextMeshProUGUI m_WeightClass;
	public TextMeshProUGUI m_DateWonLost;

	public void SetupData(FightTeamTitleRecord record)
	{
		if (record != null)
		{
			if (m_Portrait != null)
			{
				m_Portrait.SetPortrait(PortraitGeneration.GenerateFighterPortrait(false, record.PortraitDataSeed, record.Gender, record.PortraitDataVersion));
			}

			LocUtils.SetTranslatedStringOnUI(m_FighterName, record.GetName(), true, false);
			LocUtils.SetTranslatedStringOnUI(m_League, BalanceDatabase.GetLeagueName(record.League, false), true, false);

			if (record.InterimTitle)
			{
				// For interim titles, the class name becomes the single parameter of the interim
				// format term.
				LocUtils.SetTranslatedStringOnUI(m_WeightClass, LocUtils.GetTermTranslationWithParameters(INTERIM_CHAMP_WC_FORMAT, new List<string> {WeightClassNames.GetName(record.WeightClass)}), true, false);
			}
			else
			{
				LocUtils.SetTranslatedStringOnUI(m_WeightClass, WeightClassNames.GetName(record.WeightClass), true, false);
			}

			List<string> parameters = new List<string>();

			string key = WON_LOST_FORMAT;
			parameters.Add(LocUtils.GetMonthString(record.MonthWon, true));
			parameters.Add(record.YearWon.ToString());

			if (record.IsStillChamp())
			{
				key = STILL_CHAMP;
			}
			else if (record.IsUnknownLoss())
			{
				key = UNKNOWN_LOSS;
			}
			else
			{
				// Only the won/lost format gets four parameters: won month, won year, lost month,
				// lost year.
				parameters.Add(LocUtils.GetMonthString(record.MonthLost, true));
				parameters.Add(record.YearLost.ToString());
			}

			string text = LocUtils.GetTermTranslationWithParameters(key, parameters);
			LocUtils.SetTranslatedStringOnUI(m_DateWonLost, text, true, false);
		}
	}
}
