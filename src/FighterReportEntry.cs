/*
 * Fills a fighter's report panel from a FighterReport: a header, a list of fight outcomes, a list
 * of training stat changes, a sentence of badges earned and a rank change line. Setup builds each
 * block as one string of localized lines and hands it to SetTranslatedStringOnUI, falling back to
 * a fixed term name when a block has no entries. Some blocks are hidden instead: the badge text
 * and title when no badges were awarded, and both rank widgets through HideRankChange when the
 * rank is unchanged or absent. Both arguments must be non-null or nothing is updated.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class FighterReportEntry : MonoBehaviour
{
    public FighterHeader m_Header = null;
    public TextMeshProUGUI m_FightResultsText = null;
    public TextMeshProUGUI m_TrainingResultsText = null;
    public TextMeshProUGUI m_BadgesEarnedText = null;
    public TextMeshProUGUI m_BadgesEarnedTitle = null;
    public TextMeshProUGUI m_RankChangeTitle = null;
    public TextMeshProUGUI m_RankChangeText = null;

	/// <summary>
	/// Hides both rank change widgets, skipping any that are not assigned. Used for both the
	/// unchanged-rank and no-data cases.
	/// </summary>
	void HideRankChange()
	{
		if (m_RankChangeTitle != null)
		{
			Utils.SetObjectActive( m_RankChangeTitle.gameObject, false  );
		}
		if (m_RankChangeText != null)
		{
			Utils.SetObjectActive( m_RankChangeText.gameObject, false  );
		}
	}

    public void Setup(PlayerFighterInfo fighter , FighterReport report)
    {
        if (fighter != null && report != null)
        {
            if (m_Header != null)
            {
                m_Header.SetFighter(fighter, true);
            }
            // Stays as the no-fight term name only when the report lists no outcomes; otherwise it
            // becomes the joined fight lines.
            string fightResults = "FighterReportsNoFight";
            // Set fight results
            if (report.Outcomes.Count > 0)
            {
                fightResults = string.Empty;
                foreach (FROutcome outcome in report.Outcomes)
                {
                    if (outcome != null)
                    {
                        string fightResult = "FighterReportsWonFightFormat";
                        // Won and lost fights use different format terms, fed the same
                        // opponentName and leagueName parameters.
                        if (!outcome.Won)
                        {
                            fightResult = "FighterReportsLostFightFormat";
                        }
                        List<Pair<string, string>> var_params = new List<Pair<string, string>>();
                        var_params.Add(new Pair<string,string>("opponentName",outcome.OpponentName));
						var_params.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueName(outcome.League, false) ));
						fightResults += I2.Loc.LocUtils.GetTermTranslationWithParameters(fightResult, var_params);
                        // A newline goes after every outcome except the last list element, so two
                        // fights give two lines with no trailing break.
                        if (outcome != report.Outcomes[report.Outcomes.Count-1])
                        {
                            fightResults += "\n";
                        }
                    }
                }
            }
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_FightResultsText, fightResults);

			// Fallback order for the training text: listed stat changes first, then an injury note
			// if months of injury remain, then a no-coaches note when the player has no coaches,
			// else the plain no-effects term.
			string trainingResults = "FighterReportsNoTrainingEffects";
            // Set training results
            if (report.StatChanges.Count > 0)
            {
                trainingResults = string.Empty;
                foreach (FRStatChange statChange in report.StatChanges)
                {
                    if (statChange != null)
                    {
                        List<Pair<string, string>> var_params = new List<Pair<string, string>>();
                        // The stat parameter is the enum member's name, not a translated label.
                        var_params.Add(new Pair<string, string>("statName", System.Enum.GetName(typeof(EFighterStats), statChange.Stat)));
                        var_params.Add(new Pair<string, string>("from", statChange.From.ToString()));
						var_params.Add(new Pair<string, string>("to", statChange.To.ToString()));
						trainingResults +=I2.Loc.LocUtils.GetTermTranslationWithParameters( "FighterReportsStatChangeFormat",var_params );
                        if (statChange != report.StatChanges[report.StatChanges.Count - 1])
                        {
                            trainingResults += "\n";
                        }
                    }
                }
            }
			else if (fighter.MonthsOfInjuryRemaining >= 1)	//Injured last month and still aren't better
			{
				trainingResults = "FighterReportsInjuredNoTrainingEffects";
			}
            else if (PlayerData.Coaches.Count == 0)
            {
				trainingResults = "FighterReportsNoTrainingEffectsNoCoaches";
            }
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TrainingResultsText, trainingResults);

            // Set badges earned
            if (report.BadgesAwarded.Count > 0)
            {
                string badgesEarned = string.Empty;

                // The loop is index-based so the last entry can end with the full stop term while
                // earlier ones get the list comma. For example, three badges read as A, B, C
                // followed by the stop.
                for(int i = 0; i < report.BadgesAwarded.Count; i++)
                {
                    FRBadgeEarned badgeEarned = report.BadgesAwarded[i];
                    if (badgeEarned != null)
                    {
                        // Badge ids the database cannot resolve are skipped without adding text.
                        Badge badge = BalanceDatabase.Badges.GetBadge(badgeEarned.BadgeID);
                        if (badge != null)
                        {
                            List<Pair<string, string>> var_params = new List<Pair<string, string>>();

                            var_params.Add(new Pair<string,string>("badgeName",badge.Name));
                            var_params.Add(new Pair<string,string>("coachName",badgeEarned.CoachName));
							badgesEarned += I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterReportBadgeEarned", var_params);
                            if (i < report.BadgesAwarded.Count - 1)
                            {
                                badgesEarned += I2.Loc.LocUtils.GetTranslationWithDefault( "ListComma" );
                            }
                            else
                            {
                                badgesEarned += I2.Loc.LocUtils.GetTranslationWithDefault( "SentenceEndingFullStop" );
                            }
                        }
                    }
                }
				I2.Loc.LocUtils.SetTranslatedStringOnUI(m_BadgesEarnedText, badgesEarned);
            }
            else
            {
                // Hide the badges earned bits
                if (m_BadgesEarnedText != null)
                {
                    m_BadgesEarnedText.gameObject.SetActive(false);
                }
                if (m_BadgesEarnedTitle != null)
                {
                    m_BadgesEarnedTitle.gameObject.SetActive(false);
                }
            }

            if (report.RankChange != null)
            {
				// An unchanged rank, e.g. 5 to 5, hides the rank widgets rather than printing a
				// change.
				if (report.RankChange.OldRank == report.RankChange.NewRank)
				{
					HideRankChange();
				}
				else
				{
					List<Pair<string, string>> var_params = new List<Pair<string,string>>();
					
					var_params.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueNameTranslated(fighter.CurrentLeague)));

					string Rank = "FighterUnranked";
					// The old rank maps a positive value to its number, 0 to the champion term
					// name, the interim constant to the interim term name, and anything else to
					// the unranked term name.
					if (report.RankChange.OldRank > 0 )
					{
						Rank = report.RankChange.OldRank.ToString();
					}
					else if (report.RankChange.OldRank == 0)
					{
						Rank = "Champion";
					}
					else if (report.RankChange.OldRank == PlayerFighterInfo.INTERIM_CHAMP_RANK)
					{
						Rank = "InterimChampionLong";
					}
					var_params.Add(new Pair<string,string>("rankOld",Rank));

					// The new rank defaults to its number and is replaced only for 0 or the
					// interim constant. For example, old 3 and new 0 pass rankOld "3" and rankNew
					// "Champion".
					Rank = report.RankChange.NewRank.ToString();
					if (report.RankChange.NewRank == 0)
					{
						Rank = "Champion";
					}
					else if (report.RankChange.NewRank == PlayerFighterInfo.INTERIM_CHAMP_RANK)
					{
						Rank = "InterimChampionLong";
					}
					var_params.Add(new Pair<string,string>("rankNew", Rank));
					string RankChange = I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterReportsRankChangesFormat", var_params);
					I2.Loc.LocUtils.SetTranslatedStringOnUI(m_RankChangeText, RankChange);
				}
            }
            else
            {
				HideRankChange();
            }
        }
    }

}
