/*
 * Resolves a failed drug test after a bout. The failing fighter is either the player's own fighter
 * or the opponent, and m_FighterInfo wraps whichever one failed. SetFighter applies all the
 * consequences at once: a ban of random length, conversion of the result to a no-contest where the
 * failure undid it, purse income, and title stripping or reinstatement with team-record updates.
 * It also builds a tweet-style blurb from a shared parameter list. If the player's fighter failed,
 * keep and release options are shown, and KeepFighter or ReleaseFighter finishes the screen.
 * Otherwise the opponent is banned and a Next button exits. Both routes end in ExitScreen.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UI;

public class FailedDrugTestScreen : ScreenBaseComponent 
{
    public string m_TitleTerm = "FailedDrugTestTitle";
    public string m_TitleOppTerm = "FailedDrugTestOpponentTitle";
    public string m_KeepFighterFormat = "FailedDrugTestKeepFighter";
    public string m_ReleaseFighterFormat = "FailedDrugTestReleaseFighter";
    public string m_ChampionStrippedPostFix = "FailedDrugTestChampionStrippedPostFix";
    public string m_ChampionReinstatedPostFix = "FailedDrugTestChampionReinstatedPostFix";
    public FighterHeader m_FighterHeader;
    public TextMeshProUGUI m_KeepButtonText;
    public TextMeshProUGUI m_ReleaseButtonText;
    public TextMeshProUGUI m_BlurbText;
    public TextMeshProUGUI m_Title;
    public GameObject m_PlayerOptions;
    public GameObject m_LayoutPadding;

    private PlayerFighterInfo m_FighterInfo;
    private BoutAgreement m_Agreement;
    /// <summary>
    /// The bout result from the player's side, not from the failing fighter's side.
    /// </summary>
    private bool m_PlayerWon;
    /// <summary>
    /// True when the failing fighter is the player's own entrant in the bout. It is only updated
    /// when SetFighter receives a fighter and an agreement that are both not null.
    /// </summary>
    private bool m_IsPlayerFighter;

    public override bool SubMenu
    {
        get { return true; }
    }

    public override bool ShowDefaultScreenHeader
    {
        get
        {
            return false; // dont show the header
        }
    }

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);
    }

    /// <summary>
    /// Clears the fighter and the agreement, so GetShareScreenshotText returns empty after hiding.
    /// m_IsPlayerFighter and m_PlayerWon keep their values.
    /// </summary>
    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
        m_FighterInfo = null;
        m_Agreement = null;
    }
    
    /// <summary>
    /// Reads m_IsPlayerFighter, so it reflects the latest SetFighter call. With the player's
    /// fighter, the footer is hidden and the keep and release handlers end the screen instead.
    /// </summary>
    public override void SetupFooterButtons()
    {
        if (m_IsPlayerFighter)
        {
            FooterButtonsControl.Hide();
        }
        else
        {
            FooterButtonsControl.SetLHSButtonFull("Next", ExitScreenWithFighterTweet, ColourPaletteType.NEGATIVE_BUTTON);
        }
    }

    public void SetFighter(PlayerFighterInfo playerFighter, BoutAgreement boutAgreement, bool playerWon)
    {
        m_FighterInfo = playerFighter;
        m_Agreement = boutAgreement;
        m_PlayerWon = playerWon;

        if (playerFighter != null && boutAgreement != null)
        {
            // In the opponent case, the PlayerFighterInfo passed in wraps the opponent, so later
            // uses of m_FighterInfo refer to the opponent.
            m_IsPlayerFighter = playerFighter.Fighter.ID == boutAgreement.PlayersFighterID;

            // The opponent's header is set now; the player's fighter's header is set at the end,
            // after the ban and title changes.
            if (!m_IsPlayerFighter)
            {
                if (m_FighterHeader != null)
                {
                    m_FighterHeader.SetFighter(m_FighterInfo, false);
                }
            }
            else
            {
                m_FighterInfo.FailedDrugTests++;
            }
            
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Title, m_IsPlayerFighter ? m_TitleTerm : m_TitleOppTerm, false, false);

            // One parameter list serves the blurb, the title postfix and both button texts, so
            // later entries are visible to every later translation.
            List<Pair<string, string>> emailParams = new List<Pair<string, string>>();
            emailParams.Add(new Pair<string, string>("{gymName}", PlayerData.GymName));
            string leagueName = BalanceDatabase.GetLeagueNameTranslated(m_FighterInfo.CurrentLeague);
            emailParams.Add(new Pair<string, string>("leagueName", leagueName));
            emailParams.Add(new Pair<string, string>("weightClass", WeightClassNames.GetName(m_FighterInfo.Fighter.WeightClass)));
            emailParams.Add(new Pair<string, string>("fighterName", m_FighterInfo.NameFull));
            emailParams.Add(new Pair<string, string>("event", leagueName + " " + boutAgreement.EventNumber));
            int minBanTime = BalanceDatabase.GetMiscBalanceInt(TermConstStrings.Misc_Ban_Drug_Test_Min, 2);
            int maxBanTime = BalanceDatabase.GetMiscBalanceInt(TermConstStrings.Misc_Ban_Drug_Test_Max, 2);
            // The int overload of Random.Range excludes its maximum, so the +1 makes the maximum
            // reachable. For example, 2 and 4 give 2, 3 or 4.
            int randBanTime = Random.Range(minBanTime, maxBanTime + 1);
            emailParams.Add(new Pair<string, string>("banTime", randBanTime.ToString()));

            PlayerFighterInfo player = PlayerData.GetFighter(boutAgreement.PlayersFighterID);
            if (player != null)
            {
                Fighter opponent = PlayerData.GetNonPlayerFighter(boutAgreement.OpponentID,boutAgreement.LeagueID,player.Fighter.WeightClass);

                if (opponent != null)
                {
                    // player won and dodged test then it becomes a no-contest
                    if (m_IsPlayerFighter && m_PlayerWon)
                    {
                        player.Fighter.Record.Wins--;
                        player.Fighter.Record.NoContests++;
                        PlayerData.UpdateTeamRecord(-1, 0, 0, 1);
                        PlayerData.ChangeFightOutcome(boutAgreement.PlayersFighterID, boutAgreement.OpponentID, EFightOutcome.NoContest, boutAgreement.LeagueID);
                        opponent.Record.Losses--;
                        opponent.Record.NoContests += 1;
                    }
                    // player lost and opponent failed test then it becomes a no-contest
                    if (!m_IsPlayerFighter && !m_PlayerWon)
                    {
                        player.Fighter.Record.Losses--;
                        player.Fighter.Record.NoContests++;
                        PlayerData.UpdateTeamRecord(0, -1, 0, 1);
                        PlayerData.ChangeFightOutcome(boutAgreement.PlayersFighterID, boutAgreement.OpponentID, EFightOutcome.NoContest, boutAgreement.LeagueID);
                        opponent.Record.Wins--;
                        opponent.Record.NoContests += 1;
                    }

                    if (!m_IsPlayerFighter)
                    {
                        // "opponent" always names the fighter who did not fail, which here is the
                        // player's fighter.
                        emailParams.Add(new Pair<string, string>("opponent", player.NameFull));

                        // In the opponent case the player's fighter is still paid a show-fee
                        // share: floor(showFee × ContractPercentage / 100). For example, a fee of
                        // 10000 at 25% gives 2500.
                        int showFee = player.GetShowFee(m_Agreement.CardPlacement);
                        int showFeeOut = Mathf.FloorToInt((showFee * (player.ContractPercentage * 0.01f)));
                        PlayerData.Earn(EIncomeReason.FighterPurseIncome, showFeeOut);
                    }
                    else
                    {
                        emailParams.Add(new Pair<string, string>("opponent", opponent.NameFull));
                    }
                }
            }

            // The ban is applied to whichever fighter failed, whatever the outcome.
            m_FighterInfo.DrugBanTimeRemaining = randBanTime;
            int tweetToUse = ETweetId.TweetsDilemmas_FailedDrugTest_Misc;

            if (!m_IsPlayerFighter)
            {
                if (m_PlayerWon)
                {
                    tweetToUse = ETweetId.TweetsDilemmas_FailedDrugTest_OppWin;
                }
                else
                {
                    tweetToUse = ETweetId.TweetsDilemmas_FailedDrugTest_OppLost;
                }
            }

            string tweetId = "TweetsDilemmas/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet(tweetToUse);
            string tweet = I2.Loc.LocUtils.GetTermTranslationWithParameters(tweetId, emailParams, m_FighterInfo.IsFemaleFighter());

            if (boutAgreement.IsTitleFight)
            {
                // The ID passed is always the failing fighter's, looked up in that fighter's
                // league and weight class. The postfix and the title changes happen only when that
                // fighter actually held the title.
                if (PlayerData.StripTitleIfChamp(m_IsPlayerFighter ? 
                                                        m_FighterInfo.Fighter.ID :  
                                                        boutAgreement.OpponentID, 
                                                        m_FighterInfo.CurrentLeague,
                                                        m_FighterInfo.Fighter.WeightClass))
                {
                    string champPostFix = string.Empty;

                    // The player's fighter lost a title defence to an opponent who then failed, so
                    // the player's fighter gets the belt back.
                    if (boutAgreement.WasTitleDefence && !playerWon && !m_IsPlayerFighter)
                    {
                        if (player != null)
                        {
                            PlayerData.ReinstateChamp(player.Fighter.ID, player.CurrentLeague, player.Fighter.WeightClass);
                            champPostFix = I2.Loc.LocUtils.GetTermTranslationWithParameters(m_ChampionReinstatedPostFix, emailParams, m_FighterInfo.IsFemaleFighter());

                            PlayerData.TeamRecordReinstateFightersTitle(player, boutAgreement.WasInterimTitle);
                        }
                    }
                    else if (!boutAgreement.WasTitleDefence && playerWon && m_IsPlayerFighter)
                    {
                        PlayerData.ReinstateChamp(boutAgreement.OpponentID, m_FighterInfo.CurrentLeague, m_FighterInfo.Fighter.WeightClass);
                        champPostFix = I2.Loc.LocUtils.GetTermTranslationWithParameters(m_ChampionReinstatedPostFix, emailParams, m_FighterInfo.IsFemaleFighter());
                    }
                    else
                    {
                        champPostFix = I2.Loc.LocUtils.GetTermTranslationWithParameters(m_ChampionStrippedPostFix, emailParams, m_FighterInfo.IsFemaleFighter());
                    }

                    // Undoes the team-record title credit for a win the player's fighter has now
                    // lost. A non-interim defence counts as a lost belt; any other title win is
                    // removed as just awarded.
                    if (playerWon && m_IsPlayerFighter)
                    {
                        if (boutAgreement.WasTitleDefence && !boutAgreement.WasInterimTitle)
                        {
                            PlayerData.TeamRecordLostBelt(m_FighterInfo);
                        }
                        else
                        {
                            PlayerData.TeamRecordRemoveTitleJustAwarded(m_FighterInfo);
                        }
                    }

                    tweet += "\n";
                    tweet += champPostFix;
                }
            }

            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_BlurbText, tweet, true, false);

            if (m_IsPlayerFighter)
            {
                Utils.SetObjectActive(m_PlayerOptions, true);
                Utils.SetObjectActive(m_LayoutPadding, false);

                // setup ui keep button text
                float keepRepLoss = BalanceDatabase.GetMiscBalanceFloat(TermConstStrings.Misc_Ban_Drug_Test_Gym_Rep_Loss_If_Banned, -0.1f);
                Pair<string, string> gymRepStringParam = new Pair<string, string>("gymRep", TweetConstStrings.GetPlusOrMinus(keepRepLoss));
                emailParams.Add(gymRepStringParam);
                // The keep text must be formatted before gymRepStringParam.Second is reassigned to
                // the release value below.
                string keepFighterString = I2.Loc.LocUtils.GetTermTranslationWithParameters(m_KeepFighterFormat, emailParams, m_FighterInfo.IsFemaleFighter());
                I2.Loc.LocUtils.SetTranslatedStringOnUI(m_KeepButtonText, keepFighterString, true, false);

                // setup ui release button text
                float releaseRepLoss = BalanceDatabase.GetMiscBalanceFloat(TermConstStrings.Misc_Release_Fighter_Gym_Rep_Loss, -0.1f);
                // Only the value of the existing "gymRep" entry changes; no second entry is added.
                gymRepStringParam.Second = TweetConstStrings.GetPlusOrMinus(releaseRepLoss);
                string releaseFighterString = I2.Loc.LocUtils.GetTermTranslationWithParameters(m_ReleaseFighterFormat, emailParams, m_FighterInfo.IsFemaleFighter());
                I2.Loc.LocUtils.SetTranslatedStringOnUI(m_ReleaseButtonText, releaseFighterString, true, false);
            }
            else
            {
                // if this fighter is not the player's
                Utils.SetObjectActive(m_LayoutPadding, true);
                Utils.SetObjectActive(m_PlayerOptions, false);

                // ban the current fighter of this profile if it's not the player's
                PlayerData.BanNonPlayerFighter(m_FighterInfo.Fighter.ID,boutAgreement.LeagueID,m_FighterInfo.Fighter.WeightClass);
            }

            if (m_IsPlayerFighter && m_FighterHeader != null)
            {
                // set the final fighter info
                m_FighterHeader.SetFighter(m_FighterInfo, true);
            }
        }
    }

    /// <summary>
    /// The reputation change uses the same balance key as the keep-button text, so the applied
    /// value matches the one shown.
    /// </summary>
    public void KeepFighter()
    {
        float repLoss = BalanceDatabase.GetMiscBalanceFloat(TermConstStrings.Misc_Ban_Drug_Test_Gym_Rep_Loss_If_Banned, -0.1f);
        PlayerData.ModifyGymReputation(repLoss);

        TweetHelpers.FighterTweet(ETweetId.TweetsDilemmas_FailedDrugTest_BanFighter, m_FighterInfo);

        ExitScreen(false);
    }

    public void ReleaseFighter()
    {
        // This uses the same key as the release-button text. The fighter is released before
        // ExitScreen passes null to the cleanup step.
        float repLoss = BalanceDatabase.GetMiscBalanceFloat(TermConstStrings.Misc_Release_Fighter_Gym_Rep_Loss, -0.1f);
        PlayerData.ModifyGymReputation(repLoss);
        PlayerData.ReleaseFighter(m_FighterInfo, true, true);

        ExitScreen(true);
    }

    /// <summary>
    /// Chooses which fighter reaches DoPostFightCleanupSteps. A released fighter gives null. In the
    /// opponent case it is the player's fighter from the agreement, and the opponent's Stats are
    /// cleared.
    /// </summary>
    void ExitScreen(bool releasedFighter)
    {
        PlayerFighterInfo showPost = m_FighterInfo;

        if (!m_IsPlayerFighter)
        {
            showPost = PlayerData.GetFighter(m_Agreement.PlayersFighterID);
            // just making sure
            m_FighterInfo.Fighter.Stats = null;
        }

        if (releasedFighter)
        {
            DoPostFightCleanupSteps(null);
        }
        else
        {
            DoPostFightCleanupSteps(showPost);
        }
    }

    /// <summary>
    /// Used only in the opponent case. The tweet is attributed to the player's fighter when that
    /// fighter can be found, and the exit is then the same as keeping.
    /// </summary>
    void ExitScreenWithFighterTweet()
    {
        PlayerFighterInfo playerFighter = PlayerData.GetFighter(m_Agreement.PlayersFighterID);

        if (playerFighter != null)
        {
            TweetHelpers.FighterTweet(ETweetId.TweetsDilemmas_Misc_FighterZeroReputation, playerFighter);
        }

        ExitScreen(false);
    }

    /// <summary>
    /// Produces the screenshot text only while a fighter is set, using the league's short name and
    /// the fighter's surname.
    /// </summary>
    public override string GetShareScreenshotText()
    {
        if (m_FighterInfo != null)
        {
            List<Pair<string, string>> stringParams = new List<Pair<string, string>>();
            stringParams.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueNameShort(m_FighterInfo.CurrentLeague)));
            stringParams.Add(new Pair<string, string>("gymName", PlayerData.GymName));
            stringParams.Add(new Pair<string, string>("fighterName", m_FighterInfo.Fighter.Surname));

            string tag = BalanceDatabase.Tweets.GetRandomTextTagForTweet(ETweetId.TweetsScreenshots_DrugBanFighter);
            return I2.Loc.LocUtils.GetTermTranslationWithParameters("TweetsScreenshots/" + tag, stringParams, m_FighterInfo.IsFemaleFighter());

        }

        return string.Empty;
    }
}
