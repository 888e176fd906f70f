/*
 * Displays one simulated league fight as a winner slot and a loser slot, with names and ranks,
 * rank-change arrows, the result method and the weight class. SetFight decides which side of the
 * fight goes in the winner slot, and SetFighterNameAndRank formats each name. TweakArrows shows an
 * up arrow, a down arrow or none, based on each fighter's pre-fight and post-fight ranks. A rank
 * of zero stands for a champion, both for the title-fight label and for the name text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SimulatedFightEntry : MonoBehaviour
{
    public TextMeshProUGUI m_WinnerName;
    public TextMeshProUGUI m_LoserName;
    public TextMeshProUGUI m_Method;
    public TextMeshProUGUI m_WeightClass;

    public GameObject m_WinnerUpArrow;
    public GameObject m_WinnerDownArrow;
    public GameObject m_LoserUpArrow;
    public GameObject m_LoserDownArrow;

    private void SetObjectsActive(GameObject[] objs, bool b)
    {
        if (objs != null)
        {
            for (int index = 0; index < objs.Length; ++index)
            {
                Utils.SetObjectActive(objs[index], b);
            }
        }
    }

    public void SetFight(int leagueID, LeagueEventFight leagueEventFight)
    {
        if (leagueEventFight != null)
        {
            // Rank zero is the champion, so any fight involving one counts as a title fight.
            bool isMatchWithTitles = leagueEventFight.WinnerRank == 0 || leagueEventFight.LoserRank == 0;

            bool player_is_winner = true;
            // In fights without the player, a title fight always keeps the actual winner in the
            // winner slot. Other fights pick the order at random, so about half show the actual
            // loser on top with a LostBy method. In the remaining fights, the actual winner goes
            // in the winner slot only when the event type is PlayerFighterWon.
            if (leagueEventFight.EventType == LeagueEventFight.ELeagueEventType.NonPlayerFight)
            {
                player_is_winner = isMatchWithTitles || ((UnityEngine.Random.value) < 0.5f);
            }
			else
			{
				player_is_winner = leagueEventFight.EventType == LeagueEventFight.ELeagueEventType.PlayerFighterWon;
			}

            SetFighterNameAndRank(player_is_winner ? m_WinnerName : m_LoserName, leagueID, leagueEventFight.WinnerName, leagueEventFight.WinnerRank, leagueEventFight.WeightClass);
            SetFighterNameAndRank(player_is_winner ? m_LoserName : m_WinnerName, leagueID, leagueEventFight.LoserName, leagueEventFight.LoserRank, leagueEventFight.WeightClass);

            // Arrows follow the names: each slot's arrows use the ranks of the fighter whose name
            // was written there.
            if (player_is_winner)
            {
                TweakArrows(m_WinnerUpArrow, m_WinnerDownArrow, leagueEventFight.WinnerRank, leagueEventFight.WinnerRankPreFight);
                TweakArrows(m_LoserUpArrow, m_LoserDownArrow, leagueEventFight.LoserRank, leagueEventFight.LoserRankPreFight);
            }
            else
            {
                TweakArrows(m_WinnerUpArrow, m_WinnerDownArrow, leagueEventFight.LoserRank, leagueEventFight.LoserRankPreFight);
                TweakArrows(m_LoserUpArrow, m_LoserDownArrow, leagueEventFight.WinnerRank, leagueEventFight.WinnerRankPreFight);
            }

			string resultTypePhrase = I2.Loc.LocUtils.GetTranslationWithDefault(Enum.GetName(typeof(EFightResult), leagueEventFight.ResultType), false);
			// The method reads as won or lost depending on the same flag, with the result enum's
			// name used as the translated result term.
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Method, I2.Loc.LocUtils.GetTermTranslationWithParameters(player_is_winner ? "WonBy" : "LostBy", new List<string>() { resultTypePhrase }, false), true);
			
			string weightClassPhrase = I2.Loc.LocUtils.GetTranslationWithDefault(WeightClassNames.GetName(leagueEventFight.WeightClass), false);
			if (!isMatchWithTitles)
			{
				I2.Loc.LocUtils.SetTranslatedStringOnUI(m_WeightClass, weightClassPhrase + " " + I2.Loc.LocUtils.GetTranslationWithDefault("Bout", false), true);
			}
			else
			{
				I2.Loc.LocUtils.SetTranslatedStringOnUI(m_WeightClass, weightClassPhrase + " " + I2.Loc.LocUtils.GetTranslationWithDefault("TitleFight", false), true);
			}
        }
    }

    private void SetFighterNameAndRank(TextMeshProUGUI nameText, int fightLeagueID, string nameParam, int fighterRank, WeightClassEnums weightClass)
    {
        if (nameText != null)
        {
            string rank = I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>() { fighterRank.ToString() }, false);
            if (fighterRank == 0) //this would be a champ then, ho ho!
            {
                // For rank zero, the Champion or InterimChampion term name is used as the rank
                // parameter instead of a numbered rank.
                rank = PlayerData.DoesLeagueHaveInterimChampion(fightLeagueID, weightClass) ? "InterimChampion" : "Champion";
            }

            List<Pair<string, string>> parameters = new List<Pair<string, string>>();
            parameters.Add(new Pair<string, string>("name", nameParam));
            parameters.Add(new Pair<string, string>("rank", rank));
            string rankAndName = I2.Loc.LocUtils.GetTermTranslationWithParameters("FightOffersRankNameFormat", parameters, false);

            I2.Loc.LocUtils.SetTranslatedStringOnUI(nameText, rankAndName, true);
        }
    }

	private void TweakArrows(GameObject up_arrow, GameObject down_arrow, int new_rank, int old_rank)
	{
		// Lower numbers are better ranks. Moving from 7 to 4 shows the up arrow, moving from 4 to
		// 7 shows the down arrow, and an unchanged rank hides both.
		if (new_rank < old_rank)
		{
			Utils.SetObjectActive(up_arrow, true);
			Utils.SetObjectActive(down_arrow, false);
		}
		else if (old_rank < new_rank)
		{
			Utils.SetObjectActive(up_arrow, false);
			Utils.SetObjectActive(down_arrow, true);
		}
		else
		{
			Utils.SetObjectActive(up_arrow, false);
			Utils.SetObjectActive(down_arrow, false);
		}
	}
}
