/*
 * Shows a player's fighter in a compact row: quoted nickname, portrait, suspension banner, short
 * league name, weight class abbreviation with rank, and a badge. The row's Button opens the
 * fighter details screen.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SmallFighterListEntry : MonoBehaviour
{
    public TextMeshProUGUI m_FighterName;
    public TextMeshProUGUI m_League;
    public TextMeshProUGUI m_Rank;
    public GameObject m_SuspendedBanner;
	public GameObject m_BadgeIcon;

	public Portrait m_FighterPortrait;
    private PlayerFighterInfo m_Fighter;

    public void SetUpFighterInfo(PlayerFighterInfo fighter)
    {
        if (fighter != null)
        {
            m_Fighter = fighter;

			string fighterNickname = I2.Loc.LocUtils.GetTermTranslationWithUntranslatedParameters("QuotesFormat", new List<string>() { fighter.Nickname }, false);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_FighterName, fighterNickname, true);

            if (m_FighterPortrait != null)
            {
                m_FighterPortrait.SetPortrait(fighter.Fighter.GetPortraitData(), false);
            }

            // The banner shows only while a drug ban has time left.
            Utils.SetObjectActive(m_SuspendedBanner, fighter.DrugBanTimeRemaining > 0);

            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_League, BalanceDatabase.GetLeagueNameShort(fighter.CurrentLeague), true);

            // The rank stays unranked in the local league and when GetRank returns -1. Rank 0
            // becomes a champion term, and any other rank, for example 3, is formatted through
            // FighterRankFormat.
            string rank = "FighterUnranked";

            if (fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
            {
                int rankInLeague = PlayerData.GetRank(fighter.Fighter.ID, fighter.CurrentLeague, fighter.Fighter.WeightClass);
				if(rankInLeague != -1)
				{
					if (rankInLeague == 0)
					{
						rank = PlayerData.DoesLeagueHaveInterimChampion(fighter.CurrentLeague, fighter.Fighter.WeightClass) ? "InterimChampion" : "Champion";
					}
					else
					{
						rank = I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>() { rankInLeague.ToString() }, false);
					}
				}
            }

			// The weight class term name plus Abbr gives the abbreviated label, which is joined to
			// the rank text with a space.
			string weightClassStr = I2.Loc.LocUtils.GetTranslationWithDefault(WeightClassNames.GetName(fighter.Fighter.WeightClass) + "Abbr", false);
            // Term names such as FighterUnranked or Champion are translated here. An already
            // formatted rank also passes through this same call.
            rank = I2.Loc.LocUtils.GetTranslationWithDefault(rank, false);

            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Rank, weightClassStr + " " + rank, true);

            Button butt = GetComponent<Button>();
            if (butt != null)
            {
                butt.onClick.RemoveAllListeners();
                butt.onClick.AddListener(ShowDetailedView);
            }

            // The badge appears only when the fighter's Sponsor value is zero.
            Utils.SetObjectActive(m_BadgeIcon, m_Fighter.Sponsor == 0);
        }
    }

    public void ShowDetailedView()
    {
		if (m_Fighter != null)
		{
			Singleton<ScreenFlowManager>.Instance.ShowFighterDetailsScreen(m_Fighter);
		}
    }
}
