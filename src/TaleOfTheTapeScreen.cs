/*
 * Pre-fight comparison screen for a bout agreement. SetupData finds the player's fighter and the
 * opponent, fills both name labels, drives every stat bar from both fighters' UI stat values and,
 * unless opened from the game plan, picks a coach advice line. The opponent is generated on the
 * spot when the agreement has no opponent ID yet, looked up as a non-player fighter for other
 * leagues, or taken from the temporarily stored local opponent. The first time a missed-weight
 * agreement is shown, it also posts tweets and applies happiness and league reputation changes.
 * Hide clears the cached fighter, opponent and agreement, and the footer button hands them on to
 * the game plan screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using I2.Loc;

public class TaleOfTheTapeScreen : ScreenBaseComponent
{
	/// <summary>
	/// Categories ranked by SetupAdvice. Each named area maps to two coach tweet IDs, one for a
	/// positive score and one otherwise; NO_GOOD_ADVICE keeps the default tweet.
	/// </summary>
	private enum EAdvice
	{
		NO_GOOD_ADVICE,
		STANDING_AND_GROUND,
		STRIKING,
		GROUND_AND_POUND,
		SUBMISSION
	}

	/// <summary>
	/// Each holder pairs an offensive stat and a defensive stat with a bar showing both fighters;
	/// null holders or bars are skipped.
	/// </summary>
	public List<DoubleStatsHolder> m_DoubleStatBars = new List<DoubleStatsHolder>();
	/// <summary>
	/// Each holder shows one stat for both fighters, and its bar gets zeros for the two middle
	/// values.
	/// </summary>
	public List<SingleStatsHolder> m_SingleStatBars = new List<SingleStatsHolder>();
	public TextMeshProUGUI m_EventName;
	public TextMeshProUGUI m_PlayerFighterName;
	public TextMeshProUGUI m_OpponentFighterName;
	public TextMeshProUGUI m_AdviceText;

	/// <summary>
	/// Set by SetupData and nulled by Hide, so these only hold data while the screen is shown;
	/// ProgressToNextScreen passes all three on.
	/// </summary>
	private PlayerFighterInfo m_PlayerFighter;
	private Fighter m_Opponent;
	private BoutAgreement m_Agreement;

    public override bool SubMenu
    {
        get { return true; }
    }
    public override bool ShowDefaultScreenHeader
    {
        get { return false; }
    }

	/// <summary>
	/// A null agreement leaves every field and label untouched. When fromGameplan is true the
	/// advice text is skipped.
	/// </summary>
	public void SetupData(BoutAgreement agreement, bool fromGameplan)
	{
		if ( agreement != null )
		{
			m_Agreement = agreement;

			m_PlayerFighter = PlayerData.GetFighter(agreement.PlayersFighterID);
			bool isLocalOpponent = agreement.LeagueID == BalanceDatabase.FightLeagues.GetLocalLeagueID();

			// OpponentID 0 means no opponent is chosen yet. A non-player fighter is generated at
			// the player's league tier and weight class, given an ID and stats, written back into
			// the agreement and stored as the temporary local opponent so later calls find it by
			// that ID.
			if ( agreement.OpponentID == 0 )
			{
				int eventTier = BalanceDatabase.FightLeagues.GetTierForLeague(m_PlayerFighter.CurrentLeague);
				float statMin = BalanceDatabase.GetMiscBalanceFloat(1675576553, 0.05f);
				float statMax = BalanceDatabase.GetMiscBalanceFloat(-1875597194, 0.02f);
				m_Opponent = FighterGeneration.GenerateNonPlayerFighter(eventTier, m_PlayerFighter.Fighter.WeightClass, statMin, statMax);
				m_Opponent.GenerateID();
				m_Opponent.GenerateStats(eventTier);
				agreement.OpponentID = m_Opponent.ID;
				PlayerData.TempStoreLocalOpponent(m_Opponent);
			}
			else if ( m_Opponent == null && !isLocalOpponent )
			{
				m_Opponent = PlayerData.GetNonPlayerFighter(agreement.OpponentID, agreement.LeagueID, m_PlayerFighter.Fighter.WeightClass);
			}

			LocUtils.SetTranslatedStringOnUI(m_EventName, "TaleOfTheTape", false, false);

			// Local-league opponents come only from the temporary store, and only when its ID
			// matches the agreement's. Otherwise the opponent stays null, and names, bars and
			// advice are all skipped.
			if ( m_Opponent == null && isLocalOpponent )
			{
				Fighter tempOpp = PlayerData.GetTempLocalOpponent();
				if (tempOpp != null && tempOpp.ID == agreement.OpponentID)
				{
					m_Opponent = tempOpp;
				}
			}
			
			if ( m_PlayerFighter != null && m_Opponent != null )
			{
				SetName(m_PlayerFighter.Fighter, m_PlayerFighterName);
				SetName(m_Opponent, m_OpponentFighterName);
			}

			SetupStatBars();

			if ( !fromGameplan )
			{
				SetupAdvice();
			}

            // The seen flag on the agreement makes this one-shot. It applies a happiness change
            // and a fighter tweet, a league reputation change only outside the local league, then
            // media tweets carrying that reputation effect text.
            if (m_Agreement.PlayerFighterMissesWeight && !m_Agreement.PlayerFighterSeenMissedWeightTweets)
            {
                float fighterHappinessMod = BalanceDatabase.GetMiscBalanceFloat(-2105364475, 0.0f);
                string effect = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectFighterHappiness, fighterHappinessMod);
                TweetHelpers.FighterTweet(-1805014941, m_PlayerFighter, effect, false, m_Opponent, m_Agreement);
                PlayerData.ModifyFighterHappiness(m_PlayerFighter.Fighter.ID, fighterHappinessMod);

                // Reset so the media tweets carry no effect text when the bout is in the local
                // league.
                effect = string.Empty;
                if (m_Agreement.LeagueID != BalanceDatabase.GetLocalLeagueID())
                {
                    float leagueRepMod = BalanceDatabase.GetMiscBalanceFloat(1216827788, 0.0f);
                    effect = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectLeagueRep, leagueRepMod);
                    PlayerData.ModifyLeagueReputation(m_Agreement.LeagueID, leagueRepMod);
                }

                TweetHelpers.MediaTweetsFromRandomOutlets(495819272, m_PlayerFighter, m_Opponent, m_Agreement, effect, false);

				m_Agreement.PlayerFighterSeenMissedWeightTweets = true;
            }
        }
    }

    /// <summary>
    /// Uses the name from the player's own fighter record when the fighter belongs to the player
    /// and that record exists; otherwise it uses the fighter's NameFull. A null fighter or label
    /// does nothing.
    /// </summary>
    private void SetName(Fighter fighter, TextMeshProUGUI name)
    {
        if ( fighter != null && name != null )
        {
            string fullName = fighter.NameFull;
            if (fighter.IsPlayerFighter)
            {
                PlayerFighterInfo playerFighter = PlayerData.GetFighter(fighter.ID);
                if (playerFighter != null)
                {
                    fullName = playerFighter.NameFull;
                }
            }
            name.text = fullName;
        }
    }

    private void SetupStatBars()
    {
        if ( m_PlayerFighter != null && m_Opponent != null )
        {
            // Opponents can arrive without stats. They get stats for the player's current league
            // tier before any bar reads them.
            if (m_Opponent.Stats == null)
            {
                m_Opponent.GenerateStats(BalanceDatabase.FightLeagues.GetTierForLeague(m_PlayerFighter.CurrentLeague));
            }

            for (int i = 0; i < m_DoubleStatBars.Count; ++i)
            {
                DoubleStatsHolder holder = m_DoubleStatBars[i];
                if ( holder != null && holder.m_Bar != null )
                {
                    // Both fighters are read for the holder's offensive stat and then its
                    // defensive stat. SetValues gets player offense, player defense, then the
                    // opponent's value for the offensive stat, then the opponent's value for the
                    // defensive stat.
                    int playerFighterOffense = m_PlayerFighter.Fighter.GetStatForUI(holder.m_OffStat);
                    int opponentDefense      = m_Opponent.GetStatForUI(holder.m_OffStat);
                    int playerFighterDefense = m_PlayerFighter.Fighter.GetStatForUI(holder.m_DefStat);
                    int opponentOffense      = m_Opponent.GetStatForUI(holder.m_DefStat);
                    holder.m_Bar.SetValues(holder.m_OffStat, playerFighterOffense, playerFighterDefense, opponentDefense, opponentOffense);
                }
            }
            for (int i = 0; i < m_SingleStatBars.Count; ++i)
            {
                SingleStatsHolder holder = m_SingleStatBars[i];
                if ( holder != null && holder.m_Bar != null )
                {
                    int playerFighter = m_PlayerFighter.Fighter.GetStatForUI(holder.m_Stat);
                    int opponent      = m_Opponent.GetStatForUI(holder.m_Stat);
                    holder.m_Bar.SetValues(holder.m_Stat, playerFighter, 0, 0, opponent);
                }
            }
        }
    }

    /// <summary>
    /// Scores each area as player offense minus opponent defense, picks the best advice and shows a
    /// random localized coach line for it, gendered by the player's fighter. Null label or fighters
    /// skip everything.
    /// </summary>
    private void SetupAdvice()
    {
        if ( m_AdviceText != null && m_PlayerFighter != null && m_Opponent != null )
        {
            int playerSO = m_PlayerFighter.Fighter.GetStatForUI(EFighterStats.StrikingOffensive);
            int opponentSD = m_Opponent.GetStatForUI(EFighterStats.StrikingDefensive);
            int strikingOverall = playerSO - opponentSD;

            int playerWO = m_PlayerFighter.Fighter.GetStatForUI(EFighterStats.WrestlingOffensive);
            int opponentWD = m_Opponent.GetStatForUI(EFighterStats.WrestlingDefensive);
            int wreskingOverall = playerWO - opponentWD;

            int playerGO = m_PlayerFighter.Fighter.GetStatForUI(EFighterStats.GrapplingOffensive);
            int opponentGD = m_Opponent.GetStatForUI(EFighterStats.GrapplingDefensive);
            int grapplingOverall = playerGO - opponentGD;

            // Because the score starts at -1 and the test below is strict, only scores of zero or
            // more are accepted, and on a tie the earlier list entry wins. Example: striking 60 vs
            // 50 gives 10, wrestling 40 vs 45 gives -5, grappling 30 vs 30 gives 0. Not all are
            // positive, so STRIKING 10, GROUND_AND_POUND 5 and SUBMISSION -5 are ranked, and
            // STRIKING wins with 10.
            EAdvice bestAdvice = EAdvice.NO_GOOD_ADVICE;
            int bestAdviceScore = -1;
            // An edge in all three areas gives the combined advice, scored as the sum of the
            // three.
            if ( grapplingOverall > 0 && wreskingOverall > 0 && strikingOverall > 0 )
            {
                bestAdvice = EAdvice.STANDING_AND_GROUND;
                bestAdviceScore = grapplingOverall + wreskingOverall + strikingOverall;
            }
            else
            {
                List<Pair<EAdvice, int>> allAdvice = new List<Pair<EAdvice, int>>();
                allAdvice.Add(new Pair<EAdvice, int>(EAdvice.STRIKING, strikingOverall));
                allAdvice.Add(new Pair<EAdvice, int>(EAdvice.GROUND_AND_POUND, wreskingOverall + strikingOverall));
                allAdvice.Add(new Pair<EAdvice, int>(EAdvice.SUBMISSION, wreskingOverall + grapplingOverall));

                for ( int i = 0; i < allAdvice.Count; ++i )
                {
                    Pair<EAdvice, int> advice = allAdvice[i];
                    if ( advice.Second > bestAdviceScore )
                    {
                        bestAdviceScore = advice.Second;
                        bestAdvice = advice.First;
                    }
                }
            }

            // find the weakest area for the opponent too
            if ( bestAdviceScore == 0 )
            {
                // A best score of exactly 0 is retried with each area widened by the player's
                // defense minus the opponent's offense in that area. bestAdviceScore stays 0 here,
                // so only a total above 0 replaces the earlier pick.
                int defSO   = m_PlayerFighter.Fighter.GetStatForUI(EFighterStats.StrikingDefensive);
                int oppSD   = m_Opponent.GetStatForUI(EFighterStats.StrikingOffensive);
                strikingOverall += defSO - oppSD;
                
				int defWO   = m_PlayerFighter.Fighter.GetStatForUI(EFighterStats.WrestlingDefensive);
				int oppWD   = m_Opponent.GetStatForUI(EFighterStats.WrestlingOffensive);
				wreskingOverall += defWO - oppWD;
                
				int defGO   = m_PlayerFighter.Fighter.GetStatForUI(EFighterStats.GrapplingDefensive);
				int oppGD   = m_Opponent.GetStatForUI(EFighterStats.GrapplingOffensive);
				grapplingOverall += defGO - oppGD;

				List<Pair<EAdvice, int>> allAdvice = new List<Pair<EAdvice, int>>();
				allAdvice.Add(new Pair<EAdvice, int>(EAdvice.STRIKING, strikingOverall));
				allAdvice.Add(new Pair<EAdvice, int>(EAdvice.GROUND_AND_POUND, wreskingOverall + strikingOverall));
				allAdvice.Add(new Pair<EAdvice, int>(EAdvice.SUBMISSION, wreskingOverall + grapplingOverall));
				
				for ( int i = 0; i < allAdvice.Count; ++i )
				{
					Pair<EAdvice, int> advice = allAdvice[i];
					if ( advice.Second > bestAdviceScore )
					{
						bestAdviceScore = advice.Second;
						bestAdvice = advice.First;
					}
				}
            }

            // The default tweet, kept for NO_GOOD_ADVICE and whenever the final score is 0.
            int tweetID = -2112760989;
            if (bestAdviceScore != 0)
            {
                if (bestAdvice == EAdvice.STANDING_AND_GROUND)
                {
                    tweetID = 890168724;
                }
                else if (bestAdvice == EAdvice.STRIKING)
                {
                    tweetID = bestAdviceScore > 0 ? 208548601 : 1550437923;
                }
                else if (bestAdvice == EAdvice.GROUND_AND_POUND)
                {
                    tweetID = bestAdviceScore > 0f ? -995233252 : -982245728;
                }
                else if (bestAdvice == EAdvice.SUBMISSION)
                {
                    tweetID = bestAdviceScore > 0 ? -1877346628 : 1344603648;
                }
            }

			// The chosen tweet yields a random text tag, which is looked up under the CoachAdvice
			// prefix.
			string tag = "CoachAdvice/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet(tweetID);
            LocUtils.SetTranslatedStringOnUI(m_AdviceText, tag, true, m_PlayerFighter.IsFemaleFighter());
        }
    }

	/// <summary>
	/// The screen's own Canvas is enabled here and disabled in Hide; a missing Canvas is ignored.
	/// </summary>
	public override void Show(EScreen screenReplacing)
	{
		base.Show (screenReplacing);

		Canvas canvas = GetComponent<Canvas>();
		if ( canvas != null )
		{
			canvas.enabled = true;
		}
	}
	
	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide (screenReplacingThis);
		
		Canvas canvas = GetComponent<Canvas>();
		if ( canvas != null )
		{
			canvas.enabled = false;
		}

		// Cleared so the next SetupData works out a fresh opponent instead of reusing this one.
		m_PlayerFighter = null;
		m_Opponent = null;
		m_Agreement = null;

		// Leaving this screen during its matching tutorial stage moves the tutorial on.
		if ( TutorialManager.Stage == TutorialStage.TaleOfTheTape )
		{
			TutorialManager.Advance();
		}
	}

	/// <summary>
	/// Footer callback. It relies on SetupData having run since the last Hide; otherwise it passes
	/// null fields.
	/// </summary>
	private void ProgressToNextScreen()
	{
		ScreenFlowManager.Instance.ShowGamePlanScreen(m_PlayerFighter, m_Opponent, m_Agreement);
	}

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetRHSButtonFull("GamePlanScreenButton", ProgressToNextScreen, ColourPaletteType.POSITIVE_BUTTON);
    }
}
