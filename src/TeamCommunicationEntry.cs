/*
 * Fills a message entry from either a fighter or a coach. It picks a tweet ID from their state,
 * then turns a random text tag for that ID into localized text with name parameters. For fighters,
 * the sponsor, contract-percentage and happiness checks run in that order and the first match
 * wins; only the contract case shows an effect line. For coaches, it prefers a contract-ending
 * message, else a message about the first badge found that this coach awarded; the effect text is
 * always hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using TMPro;

public class TeamCommunicationEntry : MonoBehaviour
{
	public TextMeshProUGUI m_SpeakerName;
	public TextMeshProUGUI m_TextBody;
	public TextMeshProUGUI m_EffectsText;
	public Portrait m_Portrait;
	public Color m_PositiveEffectColour = Color.green;
	public Color m_NegativeEffectColour = Color.red;

	public void SaySomething(PlayerFighterInfo fighter)
	{
		if (fighter != null)
		{
			LocUtils.SetTranslatedStringOnUI(m_SpeakerName, fighter.NameFull, true, false);
			SetPortrait(fighter.Fighter.GetPortraitData());

			// This is the ID used when none of the checks below apply.
			int tweetID = -161600715;
			List<Pair<string, string>> nameMapping = new List<Pair<string, string>>();

			float happinessDiff = 0.0f;
			PostFightFeedbackScreen.EffectsToShow effectShown = null;

			// A zero sponsor takes priority, so contract happiness is not even checked in that
			// case.
			if (fighter.Sponsor == 0)
			{
				tweetID = -886649835;
			}
			else if (!fighter.IsHappyWithContractPercentage(out happinessDiff))
			{
				tweetID = 137869427;
				// happinessDiff is divided by 100 for the effect; for example, 20 becomes 0.2.
				effectShown = new PostFightFeedbackScreen.EffectsToShow(TweetHelpers.EffectType.TweetEffectFighterHappinessContract, happinessDiff / 100.0f);
			}
			else if (fighter.Happiness < 0.5f)
			{
				tweetID = 1612625784;
			}

			nameMapping.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueName(fighter.CurrentLeague, false)));
			nameMapping.Add(new Pair<string, string>("weightClass", WeightClassNames.GetName(fighter.Fighter.WeightClass)));
			nameMapping.Add(new Pair<string, string>("fighterName", fighter.NameFull));
			nameMapping.Add(new Pair<string, string>("gymName", PlayerData.GymName));

			// If the fighter's current league has no champion in this class, every non-local
			// league is searched. Each champion found adds another "champion" pair, so the list
			// can hold several.
			var champ = PlayerData.GetChampion(fighter.CurrentLeague, fighter.Fighter.WeightClass);
			if(champ != null)
			{
				nameMapping.Add(new Pair<string, string>("champion", champ.NameFull));
			}
			else
			{
				foreach(var league in BalanceDatabase.FightLeagues.Leagues)
				{
					if(league.Key == BalanceDatabase.FightLeagues.GetLocalLeagueID())
					{
						continue;
					}

					champ = PlayerData.GetChampion(league.Key, fighter.Fighter.WeightClass);
					if(champ != null)
					{
						nameMapping.Add(new Pair<string, string>("champion", champ.NameFull));
					}
				}
			}

			string textBody = LocUtils.GetTermTranslationWithParameters("TweetsFighters/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet(tweetID), nameMapping);

			LocUtils.SetTranslatedStringOnUI(m_TextBody, textBody, true, false);

			if(m_EffectsText != null)
			{
				if(effectShown != null)
				{
					LocUtils.SetTranslatedStringOnUI(m_EffectsText, effectShown.m_Text, true, false);
					m_EffectsText.color = effectShown.m_Positive ? m_PositiveEffectColour : m_NegativeEffectColour;
				}
				else
				{
					// With no effect, the text component is disabled rather than cleared.
					m_EffectsText.enabled = false;
				}
			}
		}
	}

	void SetPortrait(FighterPortraitData data)
	{
		if (m_Portrait != null && data != null)
		{
			m_Portrait.SetPortrait(data);
		}
	}

	public void SaySomething(Coach coach)
	{
		if (coach != null)
		{
			LocUtils.SetTranslatedStringOnUI(m_SpeakerName, coach.Name, true, false);
			SetPortrait(coach.GetPortraitData());

			bool isFemaleFighter = false;

			int tweetID = -1923152398;
			List<Pair<string, string>> nameMapping = new List<Pair<string, string>>();
			nameMapping.Add(new Pair<string, string>("gymName", PlayerData.GymName));

			if (coach.IsComingToEndOfContract())
			{
				tweetID = -815858654;
				nameMapping.Add(new Pair<string, string>("monthsLeft", LocUtils.ConvertMonthsToMonthsAndYears(coach.MonthsRemainingOnContract)));
			}
			else
			{
				string name = coach.Name;

				string fighterName = string.Empty;
				string badgeName = string.Empty;

				// The search stops at the first badge, in report order, whose CoachName equals
				// this coach's name and whose fighter and badge both resolve.
				List<FighterReport> reports = PlayerData.FighterReports;
				for (int i = 0; i < reports.Count; ++i)
				{
					FighterReport report = reports[i];
					if (report != null)
					{
						List<FRBadgeEarned> badges = report.BadgesAwarded;
						for (int j = 0; j < badges.Count; ++j)
						{
							FRBadgeEarned badgeEarned = badges[j];
							if (badgeEarned != null && badgeEarned.CoachName == name)
							{
								var fighter = PlayerData.GetFighter(report.FighterID);
								if (fighter != null)
								{
									var badge = BalanceDatabase.Badges.GetBadge(badgeEarned.BadgeID);
									if (badge != null)
									{
										badgeName = badge.Name;
										fighterName = fighter.Fighter.Name;
										isFemaleFighter = fighter.IsFemaleFighter();
										
										break;
									}
								}
							}
						}

						// A found badge also ends the outer loop over reports.
						if(badgeName != string.Empty)
						{
							break;
						}
					}
				}

				if (badgeName != string.Empty)
				{
					tweetID = 169522305;
					nameMapping.Add(new Pair<string, string>("fighterName", fighterName));
					nameMapping.Add(new Pair<string, string>("badgeName", badgeName));
				}
			}

			// isFemaleFighter stays false unless a matching badge was found, and is passed to the
			// translation lookup.
			string textBody = LocUtils.GetTermTranslationWithParameters("TweetsCoaches/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet(tweetID), nameMapping, isFemaleFighter);

			LocUtils.SetTranslatedStringOnUI(m_TextBody, textBody, true, false);

			if (m_EffectsText != null)
			{
				m_EffectsText.enabled = false;
			}
		}
	}
}
