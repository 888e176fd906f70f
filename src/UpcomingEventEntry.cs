/*
 * Fills one row for a player fighter's upcoming bout: event name, card placement, weight class,
 * and both fighters' names with rank or title, plus portraits. For non-local bouts, the opponent
 * is looked up by ID, league and the player fighter's weight class, and the event number is
 * appended to the league name. For local bouts, the passed-in opponent is used, or an
 * unknown-opponent portrait is shown when none is given. Nothing is set if the bout is null or its
 * player fighter is not found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using TMPro;

public class UpcomingEventEntry : MonoBehaviour
{
	public TextMeshProUGUI m_EventName;
	public TextMeshProUGUI m_CardPlacement;
	public TextMeshProUGUI m_WeightClass;
	public TextMeshProUGUI m_PlayerFighterName;
	public TextMeshProUGUI m_OppName;
	public Portrait m_PFPortrait;
	public Portrait m_OppPortrait;
	public GameObject m_UnknownPortrait;

	public void SetData(BoutAgreement bout, Fighter opp = null)
	{
		if (bout != null)
		{
			string leagueName = BalanceDatabase.GetLeagueName(bout.LeagueID, false);

			PlayerFighterInfo playerInfo = PlayerData.GetFighter(bout.PlayersFighterID);
			if (playerInfo != null)
			{
				if (m_PFPortrait != null)
				{
					m_PFPortrait.SetPortrait(playerInfo.Fighter.GetPortraitData());
				}

				// For non-local bouts this is always overwritten. It survives only for a local
				// bout with no opponent, and is passed on as a translation term.
				string oppName = "UnknownOpponent";

				if (bout.LeagueID != BalanceDatabase.FightLeagues.GetLocalLeagueID())
				{
					// An empty league name leaves the event-name text as it was.
					if (leagueName != string.Empty)
					{
						LocUtils.SetTranslatedStringOnUI(m_EventName, LocUtils.GetTranslationWithDefault(leagueName, false) + " " + bout.EventNumber, true, false);
					}

					Fighter oppInfo = PlayerData.GetNonPlayerFighter(bout.OpponentID, bout.LeagueID, playerInfo.Fighter.WeightClass);

					oppName = GetFighterNameForDisplay(oppInfo, bout.LeagueID);
					if (oppInfo != null)
					{
						if (m_OppPortrait != null)
						{
							m_OppPortrait.SetPortrait(oppInfo.GetPortraitData());
						}

						Utils.SetObjectActive(m_UnknownPortrait, false);
					}
				}
				else
				{
					if (opp != null)
					{
						LocUtils.SetTranslatedStringOnUI(m_EventName, leagueName, false, false);
						oppName = opp.NameFull;

						if (m_OppPortrait != null)
						{
							m_OppPortrait.gameObject.SetActive(true);
							m_OppPortrait.SetPortrait(opp.GetPortraitData());
						}

						Utils.SetObjectActive(m_UnknownPortrait, false);
					}
					else
					{
						LocUtils.SetTranslatedStringOnUI(m_EventName, leagueName, false, false);

						if (m_OppPortrait != null)
						{
							m_OppPortrait.gameObject.SetActive(false);
						}

						Utils.SetObjectActive(m_UnknownPortrait, true);
					}
				}

				// The card placement's enum name is used directly as the translation term.
				string placementName = Enum.GetName(typeof(ECardPlacement), bout.CardPlacement);
				LocUtils.SetTranslatedStringOnUI(m_CardPlacement, placementName, false, false);

				LocUtils.SetTranslatedStringOnUI(m_PlayerFighterName, GetFighterNameForDisplay(playerInfo.Fighter, bout.LeagueID), true, false);
				LocUtils.SetTranslatedStringOnUI(m_OppName, oppName, true, false);

				string wName = WeightClassNames.GetName(playerInfo.Fighter.WeightClass);
				LocUtils.SetTranslatedStringOnUI(m_WeightClass, wName, false, false);
			}
		}
	}

	string GetFighterNameForDisplay(Fighter fighter, int leagueID)
	{
		// These defaults are used when the fighter is null: the unknown-opponent term, and a rank
		// built from the question-mark term.
		string oppName = "UnknownOpponent";
		string rank = LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>() { "QuestionMark" });

		if (fighter != null)
		{
			// Local-league bouts keep the question-mark rank. In other leagues, rank 3 formats as
			// "3", while a rank of 0 or below is shown as interim champion if the league has one
			// in that class, or champion otherwise.
			if (leagueID != BalanceDatabase.GetLocalLeagueID())
			{
				int rankOfFighter = PlayerData.GetRank(fighter.ID, leagueID, fighter.WeightClass);
				if (rankOfFighter > 0)
				{
					rank = LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>() { rankOfFighter.ToString() });
				}
				else
				{
					if (PlayerData.DoesLeagueHaveInterimChampion(leagueID, fighter.WeightClass))
					{
						rank = LocUtils.GetTranslationWithDefault("InterimChampion", false);
					}
					else
					{
						rank = LocUtils.GetTranslationWithDefault("Champion", false);
					}
				}
			}

			// Player fighters prefer NameFull from their PlayerFighterInfo. If that lookup fails,
			// they fall back to the Fighter's own NameFull.
			if (fighter.IsPlayerFighter)
			{
				PlayerFighterInfo playerFighter = PlayerData.GetFighter(fighter.ID);
				if (playerFighter != null)
				{
					oppName = playerFighter.NameFull;
				}
				else
				{
					oppName = fighter.NameFull;
				}
			}
			else
			{
				oppName = fighter.NameFull;
			}
		}

		List<Pair<string, string>> nameMapping = new List<Pair<string, string>>();
		nameMapping.Add(new Pair<string, string>("name", oppName));
		nameMapping.Add(new Pair<string, string>("rank", rank));

		return LocUtils.GetTermTranslationWithParameters("FightOffersRankNameFormat", nameMapping);
	}
}
