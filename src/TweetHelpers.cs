/*
 * Builds tweet text for coaches, the player's fighters and media outlets, and hands each finished
 * tweet to TweetWindow.ShowTweet. Each tweet starts from a numeric category:
 * BalanceDatabase.Tweets picks a random text tag for it, the tag is prefixed with a folder
 * constant and translated, and then {placeholder} tokens are replaced with live game data. The
 * event methods (signed fight, pre-fight, fight result) pick categories from bout state, fighter
 * history and random rolls, then call the fighter and media builders in turn. When no tag exists
 * for a category, the builders use the category number itself as the tweet text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TweetHelpers
{
	/// <summary>
	/// Member names are passed to Enum.GetName and used directly as localization term keys in
	/// GetFormattedTweetEffect, so renaming a member changes which term is looked up.
	/// </summary>
	public enum EffectType
	{
		TweetEffectFighterHappiness,
		TweetEffectFighterHappinessNoSponsor,
		TweetEffectFighterHappinessContract,
		TweetEffectFighterHappinessTravel,
		TweetEffectFighterHappinessInjuredEndOfMonth,
		TweetEffectFighterHappinessDrugBanEndOfMonth,
		
		TweetEffectAllFighterHappiness,
		
		TweetEffectLeagueRep,
		TweetEffectGymRep,
		TweetEffectLeagueRepGym,
		TweetEffectTriggeredGym,
		
		TweetEffectFighterStatBoost,
		TweetEffectFighterPopularityBoost,
		
		TweetEffectWin,
		TweetEffectLoss,
		TweetEffectLossDecision,
		
		TweetEffectPerfBonus,
		
		TweetEffectFighterPopularity,
		
	}

    /// <summary>
    /// GetRandomMedia keeps drawing until it holds two different entries, so this array must
    /// contain at least two distinct names for that loop to end.
    /// </summary>
    private static string[] MediaOutlets = new string[] { "Media1", "Media2", "Media3" };

    /// <summary>
    /// These folder prefixes are joined to a random text tag to form the localization term key,
    /// e.g. FIGHTER_TWEETS followed by the tag, passed to GetTranslationWithDefault.
    /// </summary>
    public const string FIGHTER_TWEETS = "TweetsFighters/";
    public const string COACH_TWEETS = "TweetsCoaches/";
    public const string MEDIA_TWEETS = "TweetsMedia/";
    public const string LEAGUE_TWEETS = "TweetsLeagues/";
    public const string DILEMMA_TWEETS = "TweetsDilemmas/";
    public const string SCREENSHOT_TWEETS = "TweetsScreenshots/";
    public const string ROUND_FEEDBACK_TWEETS = "TweetsRoundFeedback/";
    public const string COACH_ADVICE = "CoachAdvice/";

    /// <summary>
    /// The tokens are swapped with string.Replace, which replaces every occurrence. A token the
    /// code does not replace, such as CHAMPION_PARAM in the local league, stays in the shown text
    /// as written.
    /// </summary>
    public const string GYM_NAME_PARAM = "{gymName}";
    public const string COACH_TYPE_PARAM = "{coachType}";
    public const string LEAGUE_NAME_PARAM = "{leagueName}";
    public const string SPONSOR_NAME_PARAM = "{sponsorName}";
    public const string CHAMPION_PARAM = "{champion}";
    public const string OPPONENT_PARAM = "{opponent}";
    public const string MONTH_PARAM = "{month}";
    public const string WEIGHT_CLASS_PARAM = "{weightClass}";
    public const string RECORD_PARAM = "{record}";
    public const string FIGHTER_NAME_PARAM = "{fighterName}";
    public const string EVENT_PARAM = "{event}";
    public const string WINNER_PARAM = "{winner}";
    public const string LOSER_PARAM = "{loser}";
    public const string STREAK_PARAM = "{streak}";
    public const string FAVOURITE_PARAM = "{favourite}";
    public const string UNDERDOG_PARAM = "{underdog}";
    public const string LEAGUE_RECORD_PARAM = "{leagueRecord}";
    public const string GYM_REP_PARAM = "{gymRep}";
    public const string WEIGHT_MISS_PERCENT_PARAM = "{weightMissPercent}";

    /// <summary>
    /// Draws outlets uniformly and rejects repeats, returning exactly two distinct names in draw
    /// order. Example: draws Media2, Media2, Media1 give [Media2, Media1].
    /// </summary>
    private static List<string> GetRandomMedia()
    {
        List<string> return_outlets = new List<string>();

        // The counter advances only inside the body when a new name is accepted, so a rejected
        // repeat costs another draw, not a slot.
        for(int i=0; i<2; )
        {
            string candidate = MediaOutlets[UnityEngine.Random.Range(0, MediaOutlets.Length)];

            bool used_already = false;
            for(int j=0; j<return_outlets.Count; j++)
            {
                if(return_outlets[j] == candidate)
                {
                    used_already = true;
                }
            }

            if( ! used_already )
            {
                return_outlets.Add( candidate );
                i++;
            }
        }

        return return_outlets;
    }

    #region MEDIA HELPERS
    /// <summary>
    /// Returns one uniformly chosen outlet name, or an empty string when the array is null or
    /// empty.
    /// </summary>
    public static string GetRandomMediaOutlet()
    {
        if (MediaOutlets != null && MediaOutlets.Length > 0)
        {
            return MediaOutlets[UnityEngine.Random.Range(0, MediaOutlets.Length)];
        }
        else
        {
            return string.Empty;
        }
    }

    #endregion

    #region COACH TWEETS
    /// <summary>
    /// Picks a random tag for the category, translates it under COACH_TWEETS (the flag asks for a
    /// female variant), and fills the gym name and the translated coach type. The tweet is shown
    /// under the coach's name with the coach as the last argument. Without a tag, the category
    /// number is shown as the text. A null coach shows nothing.
    /// </summary>
    public static void CoachTweet(int tweet_category, Coach coach, string effectText, bool positiveEffect = false, bool check_for_female_version = false)
    {
        if (coach != null)
        {
            string tweet_text = BalanceDatabase.Tweets.GetRandomTextTagForTweet(tweet_category);

            if (tweet_text != null)
            {
                string tweet = I2.Loc.LocUtils.GetTranslationWithDefault(TweetHelpers.COACH_TWEETS + tweet_text, check_for_female_version);

                tweet = tweet.Replace(GYM_NAME_PARAM, PlayerData.GymName);

                tweet = tweet.Replace(COACH_TYPE_PARAM, I2.Loc.LocUtils.GetTranslationWithDefault(coach.GetCoachType()));

                TweetWindow.ShowTweet(coach.Name, tweet, effectText, positiveEffect, null, coach);
            }
            else
            {
                TweetWindow.ShowTweet(coach.Name, tweet_category.ToString(), effectText, positiveEffect, null, coach);
            }
        }
    }
    #endregion

    #region FIGHTER TWEET
	/// <summary>
	/// An opponent id of 0 means the tweet has no opponent. Any other id is looked up as a
	/// non-player fighter in the fighter's current league and weight class. If that lookup returns
	/// null, no tweet is shown at all. The (Fighter)null cast is what routes the call to the
	/// Fighter overload.
	/// </summary>
	public static void FighterTweet(int tweet_category, PlayerFighterInfo fighter, string effectText, bool positiveEffect, uint opponent_id, BoutAgreement agreement)
	{
		if(fighter != null)
		{
		    if (opponent_id == 0)
		    {
		        FighterTweet(tweet_category, fighter, effectText, positiveEffect, (Fighter)null, agreement);
		    }
		    else
		    {
        		Fighter opponent = PlayerData.GetNonPlayerFighter(opponent_id, fighter.CurrentLeague, fighter.Fighter.WeightClass);
        
        		if (opponent != null)
        		{
                    FighterTweet(tweet_category, fighter, effectText, positiveEffect, opponent, agreement);
        		}
        		opponent = null;
		    }
		}
	}

    /// <summary>
    /// Shown under the fighter's full name, with fighter.Fighter passed as the fifth argument and
    /// no coach.
    /// </summary>
    public static void FighterTweet(int tweet_category, PlayerFighterInfo fighter, string effectText = "", bool positiveEffect = false, Fighter opponent = null, BoutAgreement agreement = null)
    {
        if (fighter != null)
        {
            string tweet = BuildFighterTweet(tweet_category, fighter, opponent, agreement);

            TweetWindow.ShowTweet(fighter.NameFull, tweet, effectText, positiveEffect, fighter.Fighter, null);
        }
    }

    /// <summary>
    /// Translates the tag under FIGHTER_TWEETS, using the fighter's gender to select a variant. It
    /// then fills gym, league, sponsor and weight class, and fills champion, opponent and month
    /// only when their data exists. Falls back to the category number as text when the fighter is
    /// null or no tag exists.
    /// </summary>
    private static string BuildFighterTweet(int tweet_category, PlayerFighterInfo fighter, Fighter opponent, BoutAgreement agreement)
    {
        if (fighter != null)
        {
            string tweet_text = BalanceDatabase.Tweets.GetRandomTextTagForTweet(tweet_category);

            if (fighter != null && tweet_text != null)
            {
                string tweet = I2.Loc.LocUtils.GetTranslationWithDefault(TweetHelpers.FIGHTER_TWEETS + tweet_text, fighter.IsFemaleFighter());

                tweet = tweet.Replace(GYM_NAME_PARAM, PlayerData.GymName);

                tweet = tweet.Replace(LEAGUE_NAME_PARAM, BalanceDatabase.GetLeagueNameTranslated(fighter.CurrentLeague));

                tweet = tweet.Replace(SPONSOR_NAME_PARAM, I2.Loc.LocUtils.GetTranslationWithDefault(fighter.GetSponsorName()));

                tweet = tweet.Replace(WEIGHT_CLASS_PARAM, I2.Loc.LocUtils.GetTranslationWithDefault(WeightClassNames.GetName(fighter.Fighter.WeightClass)));

                // The champion is looked up only outside the local league. Inside it, or when no
                // champion exists, the {champion} token is left as is.
                if (fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
                {
                    Fighter champion = PlayerData.GetChampion(fighter.CurrentLeague, fighter.Fighter.WeightClass);

                    if (champion != null)
                    {
                        tweet = tweet.Replace(CHAMPION_PARAM, champion.NameFull);
                    }

                }

                if (opponent != null)
                {
                    // GetName picks a random name form, so the opponent may appear by nickname,
                    // full name or short name.
                    tweet = tweet.Replace(OPPONENT_PARAM, GetName(opponent));
                }

                if (agreement != null)
                {
                    tweet = tweet.Replace(MONTH_PARAM, I2.Loc.LocUtils.GetTranslationWithDefault(I2.Loc.LocUtils.GetMonthString(agreement.DateMonth)));
                }

                return tweet;
            }
        }

        return tweet_category.ToString();
    }

    #endregion

    #region MEDIA TWEETS
    /// <summary>
    /// Each outlet from GetRandomMedia gets its own tweet. The first branch passes statusEffect and
    /// positiveEffect through, and the other branch shows no effect.
    /// </summary>
    public static void MediaTweetsFromRandomOutlets(int tweet_category, PlayerFighterInfo fighter, Fighter opponent, BoutAgreement agreement, string statusEffect, bool positiveEffect)
	{
	    if (fighter != null)
	    {
	        List<string> media_outlets = GetRandomMedia();

	        bool showedEffect = false;

            for (int i = 0; i < media_outlets.Count; i++)
	         {
                //Get a random tweet for a media source
                string tweet = BuildMediaTweet(tweet_category, fighter, opponent, agreement);

                if (! showedEffect)
                {
	                TweetWindow.ShowTweet( media_outlets[i], tweet, statusEffect, positiveEffect, null, null );
                }
	            else
	            {
                    TweetWindow.ShowTweet(media_outlets[i], tweet, string.Empty, false, null, null);
                }
	         }

            media_outlets = null;
	    }
	}

    /// <summary>
    /// Posts a single media tweet from one uniformly chosen outlet, carrying the given effect text.
    /// </summary>
    public static void MediaTweetFromRandomOutlet(int tweet_category, PlayerFighterInfo fighter, Fighter opponent, BoutAgreement agreement, string statusEffect, bool positiveEffect)
    {
        if (fighter != null)
        {
            string media_outlet = MediaOutlets[UnityEngine.Random.Range(0, MediaOutlets.Length)];

            string tweet = BuildMediaTweet(tweet_category, fighter, opponent, agreement);
            TweetWindow.ShowTweet(media_outlet, tweet, statusEffect, positiveEffect, null, null);
        }
    }

    /// <summary>
    /// Works like BuildFighterTweet but under MEDIA_TWEETS, and also fills record, fighter name,
    /// weight-miss percentage and, with an agreement, the event label. Returns the category number
    /// as text when the fighter is null or no tag exists.
    /// </summary>
    private static string BuildMediaTweet(int tweet_category, PlayerFighterInfo fighter, Fighter opponent, BoutAgreement agreement)
    {
        string tweet_text = BalanceDatabase.Tweets.GetRandomTextTagForTweet(tweet_category);

        if (fighter != null && tweet_text != null)
        {
            string tweet = I2.Loc.LocUtils.GetTranslationWithDefault(TweetHelpers.MEDIA_TWEETS + tweet_text, fighter.IsFemaleFighter());

            tweet = tweet.Replace(GYM_NAME_PARAM, PlayerData.GymName);

            tweet = tweet.Replace(LEAGUE_NAME_PARAM, BalanceDatabase.GetLeagueNameTranslated(fighter.CurrentLeague));

            tweet = tweet.Replace(WEIGHT_CLASS_PARAM, I2.Loc.LocUtils.GetTranslationWithDefault(WeightClassNames.GetName(fighter.Fighter.WeightClass)));

            tweet = tweet.Replace(RECORD_PARAM, I2.Loc.LocUtils.GetFighterRecord(fighter.Fighter));

            tweet = tweet.Replace(FIGHTER_NAME_PARAM, GetName(fighter));

            // The percentage is read from BalanceDatabase.GetMiscBalanceFloat with a fixed key and
            // formatted by GetPercentageStringFromZeroToOne. It is replaced in every media tweet,
            // whether or not the text contains the token.
            tweet = tweet.Replace(WEIGHT_MISS_PERCENT_PARAM, I2.Loc.LocUtils.GetPercentageStringFromZeroToOne(BalanceDatabase.GetMiscBalanceFloat(-1241107207, 0.1f)));

            if (fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
            {
                Fighter champion = PlayerData.GetChampion(fighter.CurrentLeague, fighter.Fighter.WeightClass);

                if (champion != null)
                {
                    tweet = tweet.Replace(CHAMPION_PARAM, champion.NameFull);
                }
            }

            if (opponent != null)
            {
                tweet = tweet.Replace(OPPONENT_PARAM, GetName(opponent));
            }

            if (agreement != null)
            {
                tweet = tweet.Replace(MONTH_PARAM, I2.Loc.LocUtils.GetTranslationWithDefault(I2.Loc.LocUtils.GetMonthString(agreement.DateMonth)));
                // The event label is the translated league name, a space and the event number,
                // e.g. a league translated as "L" with EventNumber 12 gives "L 12".
                tweet = tweet.Replace(EVENT_PARAM, BalanceDatabase.GetLeagueNameTranslated(fighter.CurrentLeague) + " " + agreement.EventNumber);
            }

            return tweet;
        }

        return tweet_category.ToString();
    }

	/// <summary>
	/// Range(0, 3) yields 0, 1 or 2 with equal odds: 0 gives nickname and last name, 1 gives the
	/// full name, and 2 gives Name. Every call rolls again, so one tweet can name the same fighter
	/// in two forms. Null gives an empty string.
	/// </summary>
	private static string GetName( PlayerFighterInfo pfi )
	{
		if ( pfi != null )
		{
			int name_choice = UnityEngine.Random.Range( 0, 3 );

			if ( name_choice == 0 )
			{
				return pfi.NickNameAndLast;
			}
			else if ( name_choice == 1 )
			{
				return pfi.NameFull;
			}

			return pfi.Name;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Same three-way random choice as the PlayerFighterInfo overload, applied to a Fighter.
	/// </summary>
	private static string GetName( Fighter fighter )
	{
		if ( fighter != null )
		{
			int name_choice = UnityEngine.Random.Range( 0, 3 );

			if ( name_choice == 0 )
			{
				return fighter.NickNameAndLast;
			}
			else if ( name_choice == 1 )
			{
				return fighter.NameFull;
			}

			return fighter.Name;
		}
		
		return string.Empty;
	}


    /// <summary>
    /// Runs only for bouts outside the local league, and only when both the player's fighter and
    /// the opponent are found. The agreement is read before any null check, so callers must pass a
    /// non-null one. Title fights post one fighter tweet and two media tweets, picked by champion
    /// status. Non-title fights post one fighter tweet, then a per-outlet media tweet.
    /// </summary>
    public static void TweetAboutSignedFight(BoutAgreement agreement)
    {
        if (agreement.LeagueID != BalanceDatabase.GetLocalLeagueID())
        {
            PlayerFighterInfo fighter = PlayerData.GetFighter(agreement.PlayersFighterID);
            Fighter opponent = fighter != null ? PlayerData.GetNonPlayerFighter(agreement.OpponentID, fighter.CurrentLeague, fighter.Fighter.WeightClass) : null;

            if (fighter != null && opponent != null)
            {
                if (agreement.IsTitleFight)
                {
                    int fighter_rank = PlayerData.GetRank(agreement.PlayersFighterID, agreement.LeagueID, fighter.Fighter.WeightClass);

                    // A rank of 0 in the agreement's league and weight class is treated as holding
                    // the belt.
                    bool is_champion = (fighter_rank == 0);

                    if (is_champion)
                    {
                        TweetHelpers.FighterTweet(-1498259125, fighter, string.Empty, false, opponent, agreement); //Champ sign fight - fighter

                        TweetHelpers.MediaTweetsFromRandomOutlets(-1397033625, fighter, opponent, agreement, string.Empty, false); //Champ sign fight - media 
                    }
                    else
                    {
                        TweetHelpers.FighterTweet(-1406551871, fighter, string.Empty, false, opponent, agreement); //Non-Champ sign fight
                        TweetHelpers.MediaTweetsFromRandomOutlets(-947188618, fighter, opponent, agreement, string.Empty, false); //Non-Champ sign fight - media 
                    }

                }
                else
                {
                    TweetHelpers.FighterTweet(-1849201244, fighter, string.Empty, false, opponent, agreement);

                    //Non-title fight - Media

                    List<string> media_outlets = GetRandomMedia();

                    for (int i = 0; i < media_outlets.Count; i++ )
                    {
                        // Each outlet rolls on its own. Above 0.7 (about 30%) it uses the generic
                        // category; otherwise the card placement picks the category: main event,
                        // main card, or the remaining case.
                        if (UnityEngine.Random.value > 0.7f)
                        {
                            string media_tweet = BuildMediaTweet(-1093144323, fighter, opponent, agreement);
                            TweetWindow.ShowTweet(media_outlets[i], media_tweet, string.Empty, false, null, null);
                        }
                        else if (agreement.CardPlacement == ECardPlacement.MainEvent)
                        {
                            string media_tweet = BuildMediaTweet(711506847, fighter, opponent, agreement);
                            TweetWindow.ShowTweet(media_outlets[i], media_tweet, string.Empty, false, null, null);
                        }
                        else if (agreement.CardPlacement == ECardPlacement.MainCard)
                        {
                            string media_tweet = BuildMediaTweet(2101082443, fighter, opponent, agreement);
                            TweetWindow.ShowTweet(media_outlets[i], media_tweet, string.Empty, false, null, null);
                        }
                        else
                        {
                            string media_tweet = BuildMediaTweet(-70306554, fighter, opponent, agreement);
                            TweetWindow.ShowTweet(media_outlets[i], media_tweet, string.Empty, false, null, null);
                        }
                    }

                    media_outlets = null;
                }

            }

            fighter = null;
            opponent = null;
        }
    }

    /// <summary>
    /// With no opponent id, only a fighter tweet is posted and no media follow. With an opponent,
    /// the fighter tweet is followed by two media tweets. Each media tweet draws its category from
    /// a weighted option list built from title status, rank, favourite roll, rematch and streak
    /// data.
    /// </summary>
    public static void TweetAboutFightBefore(BoutAgreement bout)
    {
        if(bout != null)
        {
            PlayerFighterInfo fighter = PlayerData.GetFighter(bout.PlayersFighterID);

            if (fighter != null)
            {
                if (bout.OpponentID == 0)
                {
                    TweetHelpers.FighterTweet(-1230919917, fighter, string.Empty, false, (Fighter)null, bout); //Random tweet no opp
                }
                else
                {

                    Fighter opponent = PlayerData.GetNonPlayerFighter(bout.OpponentID, fighter.CurrentLeague, fighter.Fighter.WeightClass);

                    if (opponent != null)
                    {
                        TweetHelpers.FighterTweet(1955347975, fighter, string.Empty, false, opponent, bout); //Fighter tweet

                        // A 50/50 coin flip, not derived from fighter stats. It is shared by both
                        // outlets, so favourite and underdog names agree within this call.
                        bool playerIsFav = UnityEngine.Random.Range(0, 2) == 0;

                        bool isRematch = false;

                        // The returned bool gates the rematch options. The value written through
                        // ref decides the winner and loser names below. The two can differ, so
                        // they are kept in separate variables.
                        bool rematch = fighter.History.IsRematch(bout.OpponentID, ref isRematch);

                        List<int> options = new List<int>();

                        if (bout.IsTitleFight)
                        {
                            int fighter_rank = PlayerData.GetRank(fighter.Fighter.ID, fighter.CurrentLeague, fighter.Fighter.WeightClass);

                            if (fighter_rank == 0)
                            {
                                // Entries added more than once weigh the random pick. Example:
                                // champion, favourite, belt won from this opponent gives four
                                // entries with the rematch category twice, so it is picked with
                                // chance 2/4.
                                options.Add(1856888442); //Media Champion Defence

                                if (playerIsFav)
                                {
                                    options.Add(-443795196); //Media Champion Defence - fav strong
                                }

                                if (fighter.History.WonBeltFrom(bout.OpponentID))
                                {
                                    options.Add(259476313); //Media Champion Defence - you are rematch - TWICE
                                    options.Add(259476313); //Media Champion Defence - you are rematch - TWICE
                                }
                            }
                            else
                            {
                                options.Add(209503897); //Media Title Challenge

                                if (playerIsFav)
                                {
                                    options.Add(1670039139); //Media Title Challenge - fav strong
                                }

                                if (rematch)
                                {
                                    options.Add(1403388844); //Media Title challenge rematch
                                }
                            }


                        }
                        else
                        {

                            // on_streak needs a current streak of at least 3. The losing-streak
                            // flag needs league losses to exceed wins by 2 or more, e.g. 5 losses
                            // and 3 wins gives 2, so it is true.
                            bool on_streak = fighter.History.CurrentStreak > 2;

                            bool was_winning = fighter.History.WinningStreak == true;

                            bool is_losing_streak = (fighter.History.LeagueLosses - fighter.History.LeagueWins >= 2);

                            options.Add(-1583562400); //Total random - common

                            if (rematch)
                            {
                                options.Add(1868449651); //Media Non Title total random rematch

                                options.Add(1868449651); //Media Non Title total random rematch
                            }

                            if (on_streak) //on streak
                            {
                                // was_winning selects the winning-streak category or the
                                // losing-streak one.
                                options.Add(was_winning == true ? -1360346900 : -582918868); //Media Non Title total random streak
                            }

                            if (is_losing_streak)
                            {
                                options.Add(363545704); //Media Non Title total random on losing streak
                            }
                        }

                        // Each branch above adds one entry unconditionally, so the list holds at
                        // least one option here.
                        if (options.Count > 0)
                        {
                            List<string> media_outlets = GetRandomMedia();

                            for (int i = 0; i < media_outlets.Count; i++)
                            {
                                // Each outlet picks independently from the options, so both
                                // outlets can land on the same category.
                                string tweet = BuildMediaTweet(options[UnityEngine.Random.Range(0, options.Count)], fighter, opponent, bout);

                                // These tokens are filled here because BuildMediaTweet does not
                                // know them. The league record reads as "wins, losses", e.g. 4
                                // wins and 2 losses gives "4, 2".
                                tweet = tweet.Replace(TweetHelpers.STREAK_PARAM, fighter.History.CurrentStreak.ToString());
                                tweet = tweet.Replace(TweetHelpers.WINNER_PARAM, isRematch ? GetName(fighter) : GetName(opponent));
                                tweet = tweet.Replace(TweetHelpers.LOSER_PARAM, isRematch ? GetName(opponent) : GetName(fighter));
                                tweet = tweet.Replace(TweetHelpers.FAVOURITE_PARAM, playerIsFav ? GetName(fighter) : GetName(opponent));
                                tweet = tweet.Replace(TweetHelpers.UNDERDOG_PARAM, playerIsFav ? GetName(opponent) : GetName(fighter));
                                tweet = tweet.Replace(TweetHelpers.LEAGUE_RECORD_PARAM, fighter.History.LeagueWins.ToString() + ", " + fighter.History.LeagueLosses.ToString());

                                TweetWindow.ShowTweet(media_outlets[i], tweet, string.Empty, false, null, null);
                            }

                            media_outlets = null;
                        }

                        opponent = null;
                    }
                }

                fighter = null;
            }
        }
    }

    /// <summary>
    /// Posts one fighter tweet for the result, plus two media tweets when the bout is not in the
    /// local league. If the opponent lookup returns null, nothing is posted.
    /// </summary>
    public static void TweetAboutFightResult(BoutAgreement bout, PlayerFighterInfo fighter, bool won_fight, EFightResult result_type)
    {
        if (bout != null && fighter != null)
        {
            Fighter opponent = PlayerData.GetNonPlayerFighter(bout.OpponentID, fighter.CurrentLeague, fighter.Fighter.WeightClass);

            if (opponent != null)
            {
                // True when the bout belongs to the local league. This flag also decides whether
                // media tweets follow.
                bool player_did_fight = bout.LeagueID == BalanceDatabase.GetLocalLeagueID() ? true : false;

                int tweet_category = 0;

                // For a non-title win, 70% of rolls go generic and 30% go to the result-type
                // table. Within the generic share, a sponsored fighter gets the sponsor category
                // on 30% of rolls, so about 0.7 × 0.3 = 21% overall.
                if (won_fight)
                {
                    if (bout.IsTitleFight)
                    {
                        tweet_category = bout.WasTitleDefence ? 713595047 : -667982607; //Fighter Tweet
                    }
                    else
                    {
                        if (UnityEngine.Random.value < 0.7f) //Generice fighter tweet
                        {
                            if (fighter.Sponsor != 0 && UnityEngine.Random.value < 0.3f) //Has sponsor and 30%
                            {
                                tweet_category = -1990374743;
                            }
                            else
                            {
                                tweet_category = player_did_fight ? -960531782 : -1288072466;
                            }
                        }
                        else
                        {
                            // The table is indexed by the enum's integer value, so it needs an
                            // entry for every EFightResult value that can reach here.
                            tweet_category = DataAccessHelper.FighterWinFightResult[(int)result_type];
                        }
                    }
                }
                else //Lost fight fighter tweet
                {
                    if (UnityEngine.Random.value < 0.7f)
                    {
                        tweet_category = player_did_fight ? 1942988024 : -1275868244;
                    }
                    else
                    {
                        tweet_category = DataAccessHelper.FighterLostFightResult[(int)result_type];
                    }
                }

                TweetHelpers.FighterTweet(tweet_category, fighter, string.Empty, false, opponent, bout);

                if (!player_did_fight)
                {
                    bool on_streak = fighter.History.CurrentStreak > 2;

                    bool was_winning = fighter.History.WinningStreak == true;

                    List<string> media_outlets = GetRandomMedia();

                    for (int i = 0; i < media_outlets.Count; i++)
                    {
                        string tweet = string.Empty;

                        // Checked in order: a new belt win first, then a title defence (won or
                        // lost), then the streak, random or result-type tweets for all other
                        // bouts.
                        if (won_fight && bout.IsTitleFight && !bout.WasTitleDefence)
                        {
                            tweet = BuildMediaTweet(-1936999820, fighter, opponent, bout); //Media Belt win new
                        }
                        else if (bout.IsTitleFight && bout.WasTitleDefence)
                        {
                            tweet = BuildMediaTweet(won_fight ? 2093534352 : -1161978385, fighter, opponent, bout); //Media belt win
                        }
                        else
                        {

                            // Taken only on a streak of 3 or more and a 50% roll. If the result
                            // matches the streak direction, the streak continues and the shown
                            // count is CurrentStreak + 1, e.g. a 3-fight winning streak plus a win
                            // shows 4. Otherwise the unchanged count is shown with the
                            // streak-ended category.
                            if (on_streak && UnityEngine.Random.value < 0.5f)
                            {
                                int option = 0;

                                int streak = fighter.History.CurrentStreak;

                                if (was_winning == won_fight)
                                {
                                    option = was_winning ? 19773586 : 1955453126; //Media - on streak

                                    streak++;
                                }
                                else
                                {
                                    option = was_winning ? -1389838239 : 1234739373; //Media - on streak
                                }

                                tweet = BuildMediaTweet(option, fighter, opponent, bout);

                                tweet = tweet.Replace(TweetHelpers.STREAK_PARAM, streak.ToString());
                            }
                            else if (UnityEngine.Random.value < 0.7f)
                            {
                                tweet = BuildMediaTweet(won_fight ? 1073014065 : -1096629816, fighter, opponent, bout); //Media - result - random
                            }
                            else
                            {
                                int media_tweet_type = DataAccessHelper.MediaFightResult[(int)result_type];

                                tweet = BuildMediaTweet(media_tweet_type, fighter, opponent, bout); //Media - result

                                tweet = tweet.Replace(TweetHelpers.WINNER_PARAM, won_fight ? GetName(fighter) : GetName(opponent));
                                tweet = tweet.Replace(TweetHelpers.LOSER_PARAM, won_fight ? GetName(opponent) : GetName(fighter));
                            }
                        }

                        TweetWindow.ShowTweet(media_outlets[i], tweet, string.Empty, false, null, null);
                    }

                    media_outlets = null;
                }

                opponent = null;
            }
        }
    }
    #endregion  

	/// <summary>
	/// Builds a one-entry parameter list holding the plus or minus string for the change, then
	/// translates the term named after the enum member. For example, TweetEffectGymRep looks up the
	/// term "TweetEffectGymRep".
	/// </summary>
	public static string GetFormattedTweetEffect(EffectType effect, float zeroToOneChange)
	{
		List<string> effectDescCommand = new List<string>();
			
		effectDescCommand.Add( UI.TweetConstStrings.GetPlusOrMinus( zeroToOneChange ) );

        return I2.Loc.LocUtils.GetTermTranslationWithParameters( Enum.GetName( typeof( EffectType ), effect ), effectDescCommand );
	}
	

}
