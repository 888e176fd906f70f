/*
 * Shows a submenu screen about a fighter missing weight for a bout, either the player's own
 * fighter (SetAgreement) or the opponent (SetAgreementForOpponent). Each setup path resolves
 * fighter data from the bout agreement, fills a placeholder list, picks a random localized blurb,
 * and writes the blurb, the consequence lines, the header and the title into the UI. The chosen
 * fighter and agreement stay in fields that ExitScreen and GetShareScreenshotText read and that
 * Hide clears, so a setup call must come before the Next button or share text are used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using DG.Tweening;

public class MissedWeightScreen : ScreenBaseComponent
{
    public FighterHeader m_FighterHeader;
    public TextMeshProUGUI m_BlurbText;
    public TextMeshProUGUI m_ConsequencesText;
    public TextMeshProUGUI m_Title;
    public PalleteSwapComponent m_PalleteSwapComp;

    /// <summary>
    /// Null until a setup method runs and reset in Hide; for the opponent path this holds a newly
    /// built wrapper rather than an entry from player data.
    /// </summary>
    private PlayerFighterInfo m_FighterInfo;
    private BoutAgreement m_BoutAgreement;

    /// <summary>
    /// Localization term names, editable in the inspector; the own-fighter deduction term gets one
    /// positional value while the opponent term gets the full named parameter list plus
    /// "percentage".
    /// </summary>
    public string m_DeductionsFormat = "MissedWeightDeductionFormat";
    public string m_OpponentDeductionsFormat = "MissedWeightOpponentDeductionFormat";
    public string m_TitleTerm = "MissedWeightTitle";
    public string m_OppTitleTerm = "MissedWeightOppMissedTitle";

    #region Protected manipulators

    // (ScreenBaseComponent)
    public override bool SubMenu
    {
        get { return true; }
    }

    // (ScreenBaseComponent)
    public override bool ShowDefaultScreenHeader
    {
        get { return false; }
    }

    // (ScreenBaseComponent)
    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);
    }

    // (ScreenBaseComponent)
    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);

        m_FighterInfo = null;
        m_BoutAgreement = null;
    }

    public override void SetupFooterButtons()
    {
        // Next is the only footer action and leads to ExitScreen.
        FooterButtonsControl.SetLHSButtonFull("Next", ExitScreen, ColourPaletteType.NEGATIVE_BUTTON);
    }

    public void SetAgreement(BoutAgreement boutAgreement)
    {
        // The agreement is stored even when the fighter lookup fails, but then no text is written.
        m_FighterInfo = PlayerData.GetFighter(boutAgreement.PlayersFighterID);
        m_BoutAgreement = boutAgreement;

        if (m_FighterInfo != null && boutAgreement != null)
        {
            // The counter rises on every call, so setting up the same bout twice counts two
            // misses.
            m_FighterInfo.MissedWeight++;

            // Keys here must match the placeholders in the chosen term text for substitution to
            // take place.
            List< Pair< string, string > > paramList = new List<Pair<string, string>>();

            // Gym name
            paramList.Add(new Pair<string, string>("{gymName}", PlayerData.GymName));

            // League name
            string leagueName = BalanceDatabase.GetLeagueNameTranslated(m_FighterInfo.CurrentLeague);
            paramList.Add(new Pair<string, string>("leagueName", leagueName));

            // Weight class
            paramList.Add(new Pair<string, string>("weightClass", WeightClassNames.GetName(m_FighterInfo.Fighter.WeightClass)));

            // Fighter name
            paramList.Add(new Pair<string, string>("fighterName", m_FighterInfo.NameFull));

            // Event (bout/fight) name
            paramList.Add(new Pair<string, string>("event", boutAgreement.GetEventName()));

            // Opponent
            paramList.Add(new Pair<string, string>("opponent", boutAgreement.GetOpponentName()));

            // get random text
            string tag = "TweetsDilemmas/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet(-525151263);

            // The random tag is prefixed with the dilemma category, and the fighter's sex is
            // passed with the parameters.
            string description = LocUtils.GetTermTranslationWithParameters(tag, paramList, m_FighterInfo.IsFemaleFighter());

            LocUtils.SetTranslatedStringOnUI(m_BlurbText, description, true, false);

            // Tweet effect
            float effectFighterHappiness = BalanceDatabase.GetMiscBalanceFloat(-2105364475, 0f);

            string formattedTweetEffectString = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectFighterHappiness, effectFighterHappiness);

            // The league reputation line is added only for bouts outside the local league, so a
            // local bout shows happiness then deduction, and any other bout shows happiness,
            // reputation, then deduction.
            if (m_BoutAgreement.LeagueID != BalanceDatabase.GetLocalLeagueID())
            {
                float effectLeagueRep = BalanceDatabase.GetMiscBalanceFloat(1216827788, 0f);

                formattedTweetEffectString += '\n';

                formattedTweetEffectString += TweetHelpers.GetFormattedTweetEffect( TweetHelpers.EffectType.TweetEffectLeagueRep, effectLeagueRep);
            }

            formattedTweetEffectString += "\n";

            float effectMoneyDeduction = BalanceDatabase.GetMiscBalanceFloat(-1241107207, 0f);

            // The deduction is passed as a fraction from zero to one to the helper that formats it
            // as a percentage to one decimal place.
            formattedTweetEffectString += LocUtils.GetTermTranslationWithParameters( m_DeductionsFormat, new List< string > { LocUtils.GetPercentageStringToOneDPFromZeroToOne(effectMoneyDeduction) }, m_FighterInfo.IsFemaleFighter() );

            // Apply pallette swap colour
            if (m_PalleteSwapComp != null)
            {
                // The whole block, newlines included, is wrapped once in the negative text colour;
                // without a palette component it keeps the default colour.
                Color col = m_PalleteSwapComp.GetColour(ColourPaletteType.NEGATIVE_TEXT);

                formattedTweetEffectString = Utils.WrapTextWithColorTags(formattedTweetEffectString, col);
            }

            LocUtils.SetTranslatedStringOnUI( m_ConsequencesText, formattedTweetEffectString, true, false );

            if (m_FighterHeader != null)
            {
                m_FighterHeader.SetFighter(m_FighterInfo, false);
            }

            // Set title
            LocUtils.SetTranslatedStringOnUI(m_Title, m_TitleTerm, true, false);
        }
    }

    public void SetAgreementForOpponent(BoutAgreement boutAgreement)
    {
        // The player's fighter supplies the weight class for the opponent lookup and the
        // "opponent" placeholder; if it is missing the method returns before touching any field.
        PlayerFighterInfo playerFighterInfo = PlayerData.GetFighter(boutAgreement.PlayersFighterID);

        if (playerFighterInfo == null)
        {
            return;
        }

        Fighter opponent = PlayerData.GetNonPlayerFighter(boutAgreement.OpponentID, boutAgreement.LeagueID, playerFighterInfo.Fighter.WeightClass);

        if (opponent != null)
        {
            // Wrapping the non-player fighter lets the same header and translation code used for
            // the player's fighter run unchanged.
            m_FighterInfo = new PlayerFighterInfo(opponent, 10);
            // The league comes from the agreement so the league name placeholder resolves for this
            // wrapper.
            m_FighterInfo.CurrentLeague = boutAgreement.LeagueID;

            if (opponent.Stats == null)
            {
                // Missing stats are generated from the tier of the bout's league before the header
                // is set.
                opponent.GenerateStats(BalanceDatabase.FightLeagues.GetTierForLeague(boutAgreement.LeagueID));
            }

            m_BoutAgreement = boutAgreement;

            if (m_FighterInfo != null && boutAgreement != null)
            {
                // Roles are swapped from SetAgreement: "fighterName" is the opponent and
                // "opponent" is the player's fighter, and no miss counter is incremented.
                List< Pair< string, string > > paramList = new List<Pair<string, string>>();

                // League name
                string leagueName = BalanceDatabase.GetLeagueNameTranslated(m_FighterInfo.CurrentLeague);
                paramList.Add(new Pair<string, string>("leagueName", leagueName));

                // Weight class
                paramList.Add(new Pair<string, string>("weightClass", WeightClassNames.GetName(opponent.WeightClass)));

                // Fighter name
                paramList.Add(new Pair<string, string>("fighterName", m_FighterInfo.NameFull));

                // Event (bout/fight) name
                paramList.Add(new Pair<string, string>("event", boutAgreement.GetEventName()));

                // Gym name
                paramList.Add(new Pair<string, string>("{gymName}", PlayerData.GymName));

                // Opponent
                paramList.Add(new Pair<string, string>("opponent", playerFighterInfo.NameFull));

                // get random text
                string tag = "TweetsDilemmas/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet(-525151263);

                string description = LocUtils.GetTermTranslationWithParameters(tag, paramList, m_FighterInfo.IsFemaleFighter());

                LocUtils.SetTranslatedStringOnUI(m_BlurbText, description, true, false);

                // Add the percentage to the param list
                float effectMoneyDeduction = BalanceDatabase.GetMiscBalanceFloat(-1241107207, 0f);

                // Added after the blurb is built, so only the deduction term receives
                // "percentage".
                paramList.Add(new Pair<string, string>("percentage", LocUtils.GetPercentageStringToOneDPFromZeroToOne(effectMoneyDeduction)));

                string formattedTweetEffectString = LocUtils.GetTermTranslationWithParameters(m_OpponentDeductionsFormat, paramList, m_FighterInfo.IsFemaleFighter());

                // Apply pallette swap colour
                if (m_PalleteSwapComp != null)
                {
                    Color col = m_PalleteSwapComp.GetColour(ColourPaletteType.NEGATIVE_TEXT);

                    formattedTweetEffectString = Utils.WrapTextWithColorTags(formattedTweetEffectString, col);
                }

                LocUtils.SetTranslatedStringOnUI(m_ConsequencesText, formattedTweetEffectString, true, false);

                if (m_FighterHeader != null)
                {
                    m_FighterHeader.SetFighter(m_FighterInfo, false);
                }

                // Set title
                LocUtils.SetTranslatedStringOnUI(m_Title, m_OppTitleTerm, true, false);
            }
        }
    }

    private void ExitScreen()
    {
        // Uses the stored agreement, so it depends on a setup call having run since the last Hide.
        Singleton<ScreenFlowManager>.Instance.ShowTaleOfTheTape( m_BoutAgreement, false );
    }

    /// <summary>
    /// Uses the short league name, the fighter's surname and a screenshot tweet category, and
    /// returns an empty string when no fighter is set.
    /// </summary>
    public override string GetShareScreenshotText()
    {
        if ( m_FighterInfo != null )
        {
            List< Pair< string, string > > paramList = new List<Pair<string, string>>();

            // League name
            paramList.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueNameShort(m_FighterInfo.CurrentLeague)));

            // Gym name
            paramList.Add(new Pair<string, string>("gymName", PlayerData.GymName));

            // Fighter name
            paramList.Add(new Pair<string, string>("fighterName", m_FighterInfo.Fighter.Surname));

            // get random text
            string tag = "TweetsScreenshots/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet(823969948);

            return LocUtils.GetTermTranslationWithParameters(tag, paramList, m_FighterInfo.IsFemaleFighter());
        }

        return string.Empty;
    }

    #endregion
}
