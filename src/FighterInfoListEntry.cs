/*
 * Fills one roster row for a player fighter: name, league, weight class, record, level, rank, next
 * fight date, portrait and a bar for the fighter's best stat. SetUpFighterInfo stores the fighter
 * and binds the row's Button so a click opens that fighter's details screen.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class FighterInfoListEntry : MonoBehaviour
{
    public TextMeshProUGUI m_FighterName;
    public TextMeshProUGUI m_League;
    public TextMeshProUGUI m_WeightClass;
    public TextMeshProUGUI m_Record;
    public TextMeshProUGUI m_FighterLevel;
    public TextMeshProUGUI m_FighterRank;
    public TextMeshProUGUI m_FightDate;

    public Portrait m_FighterPortrait;
    
    public StatBar m_StatBar;

    private PlayerFighterInfo m_Fighter;

    public void SetUpFighterInfo(PlayerFighterInfo fighter)
    {
        if (fighter != null)
        {
            // Stored only for a non-null fighter, so a null call keeps the previous fighter behind
            // the click.
            m_Fighter = fighter;
            
            LocUtils.SetTranslatedStringOnUI(m_FighterName, fighter.NameFull);
            
            LocUtils.SetTranslatedStringOnUI(m_League, BalanceDatabase.GetLeagueName(fighter.CurrentLeague, false));
            
            // Fighters in the local league are shown as unranked. Elsewhere a rank of -1 stays
            // unranked, 0 becomes champion or interim champion, and any other value is formatted,
            // so 5 fills FighterRankFormat with 5.
            string rankText = "FighterUnranked";
            if (fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
            {
                int rank = PlayerData.GetRank(fighter.Fighter.ID, fighter.CurrentLeague, fighter.Fighter.WeightClass);
                if (rank != -1)
                {
                    if (rank == 0)
                    {
                        // The champion cases pass a term, while the numbered case passes formatted
                        // text to the same setter.
                        rankText = PlayerData.DoesLeagueHaveInterimChampion(fighter.CurrentLeague, fighter.Fighter.WeightClass) ? "InterimChampion" : "Champion";
                    }
                    else
                    {
                        rankText = LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>() { rank.ToString() });
                    }
                }
            }
            LocUtils.SetTranslatedStringOnUI(m_FighterRank, rankText);

            string dateText = PlayerData.GetDateOfNextFightForFighter(fighter.Fighter.ID);
            LocUtils.SetTranslatedStringOnUI(m_FightDate, dateText);

            LocUtils.SetTranslatedStringOnUI(m_WeightClass, WeightClassNames.GetName(fighter.Fighter.WeightClass), false);
            string recordText = LocUtils.GetFighterRecord(fighter.Fighter);
            LocUtils.SetTranslatedStringOnUI(m_Record, recordText);

            // The level line is written only when the fighter has stats; otherwise it keeps its
            // previous text.
            if (fighter.Fighter.Stats != null)
            {
                string levelText = LocUtils.GetTermTranslationWithParameters("FighterLevelFormat", new List<string>() { fighter.Fighter.Level.ToString() });
                LocUtils.SetTranslatedStringOnUI(m_FighterLevel, levelText);
            }

            if (m_FighterPortrait != null)
            {
                m_FighterPortrait.SetPortrait(fighter.Fighter.GetPortraitData());
            }

            string bestStatID = string.Empty;
            int bestStat = fighter.Fighter.GetBestStat(out bestStatID);

            if (m_StatBar != null)
            {
                m_StatBar.ShowSingleBar(bestStatID, bestStat, ColourPaletteType.SLIDER_FOREGROUND_POSITIVE);
            }

            Button buttonRef = GetComponent<Button>();
            if (buttonRef != null)
            {
                // Clearing first stops repeated setup from adding a second ShowDetailedView
                // handler.
                buttonRef.onClick.RemoveAllListeners();
                buttonRef.onClick.AddListener(ShowDetailedView);
            }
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
