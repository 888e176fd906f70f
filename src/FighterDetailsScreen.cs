/*
 * Drives the fighter details screen. SetupData stores the fighter, the return screen and the
 * prospect flag, and Show then fills the header, profile text, contract and sponsor pay blocks,
 * career goal panel and stat bars from that fighter. The tabs switch between the general, stats
 * and goal panels in place, while the fourth tab and the footer buttons open other screens
 * (skills, sponsors, nickname, negotiation) after setting m_Mode away from Main. While m_Mode is
 * not Main, Show, Hide and the hide movement skip the base behaviour, so coming back does not
 * replay the entry transition; Show then resets m_Mode to Main. Tutorial stages decide which
 * buttons are interactable, and the tutorial is advanced or retreated as the player moves through.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

using I2.Loc;

public class FighterDetailsScreen : ScreenBaseComponent
{
    public FighterHeader m_Header;
    public TextMeshProUGUI m_Age;
    public TextMeshProUGUI m_Height;
    public TextMeshProUGUI m_Reach;
    public TextMeshProUGUI m_ContractTerms;
    public TextMeshProUGUI m_StreakInfo;
    public TextMeshProUGUI m_StreakInfoValue;
    public GameObject m_StreakHolder;
    public GameObject m_HistoryButton;
    public TextMeshProUGUI m_FailedDrugTestValue;
    public TextMeshProUGUI m_MissedWeightValue;
    public GameObject m_FindSponsorButton;
    public Image m_SponsorLogo;

    public StatSliderDouble m_StrikingBars;
    public StatSliderDouble m_WrestlingBars;
    public StatSliderDouble m_GrapplingBars;
    public StatSliderSingle m_Fitness;
    public StatSliderSingle m_Happiness;
    public StatSliderSingle m_Popularity;

    /// <summary>
    /// Fighter being shown. It is null until SetupData runs and is cleared again by
    /// BackToPreviousScreen; while it is null, Show skips all data setup.
    /// </summary>
    private PlayerFighterInfo m_Fighter;
    /// <summary>
    /// True when the fighter is a prospect rather than on the player's roster. It hides the
    /// player-only buttons and the find-sponsor button, selects the stats tab by default and
    /// switches the footer to the recruit action.
    /// </summary>
    private bool m_IsProspect;
    public TripleButtonOptionsContainer m_Tabs;
    public GameObject[] m_PlayerFighterOnlyButtons;
    public GameObject m_GeneralInfo;
    public GameObject m_StatsObject;
    public GameObject m_GoalObject;
    /// <summary>
    /// Main while this screen is in front. It is set to Skills, Sponsors or ChangeNickname just
    /// before another screen is opened from here, so that the following Hide and PlayHideMovement
    /// leave this screen alone and the next Show only rebuilds the footer and header.
    /// </summary>
    public FighterScreenMode m_Mode;
    public TextMeshProUGUI m_GoalDesc;
    public ReputationSlider m_GoalProgressSlider;
    public Button m_ReleaseFighterButton;

    public override bool SubMenu
    {
        get
        {
            return true;
        }
    }

    public override bool ShowDefaultScreenHeader
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Picks the help term for the tab chosen last. General has no term of its own and falls back
    /// to the base screen's help.
    /// </summary>
    public override string HelpTextTag
    {
        get
        {
            if (m_TabHelp == ETabHelp.Skills)
            {
                return m_FighterDetailsSkillsList;
            }
            else if (m_TabHelp == ETabHelp.Stats)
            {
                return m_FighterDetailsStatsHelp;
            }
            else if (m_TabHelp == ETabHelp.Goal)
            {
                return m_FighterDetailsGoal;
            }
            return base.HelpTextTag;
        }
    }

    // Default to return to main
    private EScreen m_ReturnScreen = EScreen.MAIN;
    public EScreen ReturnScreen
    {
        get
        {
            return m_ReturnScreen;
        }
    }

    /// <summary>
    /// Cached in Show and used by ReleaseFighterQuery to name the fighter in the confirmation text.
    /// </summary>
    private string m_FighterNameString = string.Empty;
    /// <summary>
    /// Localisation term keys for the footer button labels, set in the inspector.
    /// </summary>
    public string m_ReleaseFighterLabel = "ReleaseFighterButtonTitle";
    public string m_RecruitFighterLabel = "RecruitFighterButtonTitle";
    public string m_ReturnFromInjuryFighterLabel = "RecruitFighterFromInjuryButtonTitle";

    public string m_RecruitTweetTag = "RecruitFighter";
    public string m_ReleaseTweetTag = "ReleaseFighter";

    public string m_UndercardPayFormat = "FighterDetailsUndercardPayFormat";
    public string m_MainCardPayFormat = "FighterDetailsMainCardPayFormat";
    public string m_MainEventPayFormat = "FighterDetailsMainEventPayFormat";

    /// <summary>
    /// Show picks one of these two terms to caption the current streak, depending on whether it is
    /// a winning or a losing streak.
    /// </summary>
    public string m_LosingStreakFormat = "FighterDetailsLosingStreakFormat";
    public string m_WinningStreakFormat = "FighterDetailsWinningStreakFormat";

    [System.Serializable]
    public class RemainingAndPaySetup
    {
        public TextMeshProUGUI m_Title;
        public TextMeshProUGUI m_Remaining;
        public TextMeshProUGUI m_Undercard;
        public TextMeshProUGUI m_MainCard;
        public TextMeshProUGUI m_MainEvent;
        public TextMeshProUGUI[] m_LineTitles;
        /// <summary>
        /// Term used for any count other than exactly one; the singular term below is used only
        /// when the count is 1.
        /// </summary>
        private const string m_FightsRemainingFormat = "FighterDetailsFightsRemainingFormat";
        private const string m_SingleFightRemainingFormat = "FighterDetailsSingleFightsRemainingFormat";
        /// <summary>
        /// Toggles only the text component and leaves its GameObject active; slots left unassigned
        /// are ignored.
        /// </summary>
        private void SetEnabled(TextMeshProUGUI el, bool enabled)
        {
            if (el != null) el.enabled = enabled;
        }
        /// <summary>
        /// Shows or hides every line caption and the four value fields together. m_Title is not
        /// touched, so callers set it themselves. m_LineTitles must be assigned because its Length
        /// is read without a null check, although its individual entries may be null.
        /// </summary>
        public void SetLineTitlesVisibility(bool vis)
        {
            for (int i = 0; i < m_LineTitles.Length; i++)
            {
                SetEnabled(m_LineTitles[i], vis);
            }
            SetEnabled(m_Remaining, vis);
            SetEnabled(m_Undercard, vis);
            SetEnabled(m_MainCard, vis);
            SetEnabled(m_MainEvent, vis);
        }
        /// <summary>
        /// Makes the rows visible again, since an earlier fighter without a sponsor may have hidden
        /// them, and then fills them. A count of 1 uses the singular term; a count of 3 uses the
        /// plural term with "3" inserted untranslated. Each pay value is written as a cost string.
        /// </summary>
        public void SetData(FighterDetailsScreen screen, int numSponsorFightsRemaining,
            int underCard, int mainCard, int mainEvent)
        {
            SetLineTitlesVisibility(true);
            string remainingString = LocUtils.GetTermTranslationWithUntranslatedParameters(
                numSponsorFightsRemaining == 1 ? m_SingleFightRemainingFormat : m_FightsRemainingFormat,
                new List<string>() { numSponsorFightsRemaining.ToString() });

            LocUtils.SetTranslatedStringOnUI(m_Remaining, remainingString);

            LocUtils.SetTranslatedStringOnUI(m_Undercard, LocUtils.GetCostString(underCard));
            LocUtils.SetTranslatedStringOnUI(m_MainCard, LocUtils.GetCostString(mainCard));
            LocUtils.SetTranslatedStringOnUI(m_MainEvent, LocUtils.GetCostString(mainEvent));
        }
    }
    /// <summary>
    /// SetupContractData fills slot 0 and SetupSponsorData fills slot 1, so the array needs at
    /// least two slots; either slot may be null and is then skipped.
    /// </summary>
    public RemainingAndPaySetup[] m_RemainingSetups = new RemainingAndPaySetup[2];

    /// <summary>
    /// Call this before showing the screen for a new fighter. It resets m_Mode to Main and
    /// re-enables the show movement, so the next Show runs the full base show and its transition.
    /// </summary>
    public void SetupData(PlayerFighterInfo fighter, EScreen returnScreen, bool isProspect)
    {
        m_Fighter = fighter;
        m_ReturnScreen = returnScreen;
        m_IsProspect = isProspect;

        m_Mode = FighterScreenMode.Main;
        m_PlayShowMovement = true;
    }

    private enum ETabHelp
    {
        General,
        Stats,
        Skills,
        Goal
    }

    public string m_FighterDetailsStatsHelp = "FighterDetailsStats";
    public string m_FighterDetailsSkillsList = "FighterDetailsSkillsList";
    public string m_FighterDetailsGoal = "FighterDetailsGoal";
    public string m_FighterDetailsMissedWeightFormat = "FighterDetailsMissedWeightFormat";
    public string m_FighterDetailsPEDFailureFormat = "FighterDetailsPEDFailureFormat";
    /// <summary>
    /// Starts on Stats, so the help term is the stats help until a tab is clicked.
    /// </summary>
    private ETabHelp m_TabHelp = ETabHelp.Stats;

    /// <summary>
    /// Fills the sponsor block, slot 1. A sponsor ID of 0 means no sponsor: the rows and title are
    /// blanked, the logo is hidden and the find-sponsor button is offered to roster fighters only.
    /// Otherwise the title names the sponsor, the find button is hidden, and the remaining sponsor
    /// fights and the sponsor pay for each placement are shown.
    /// </summary>
    private void SetupSponsorData()
    {
        RemainingAndPaySetup setup = m_RemainingSetups[1];

        if (setup != null && m_Fighter != null)
        {
            if (m_Fighter.GetSponsorID() == 0)
            {
                setup.SetLineTitlesVisibility(false);

                LocUtils.SetTranslatedStringOnUI(setup.m_Title, string.Empty);

                Utils.SetObjectActive(m_FindSponsorButton, !m_IsProspect);

                if (m_SponsorLogo != null)
                {
                    Utils.SetObjectActive(m_SponsorLogo.gameObject, false);
                }
            }
            else
            {
                string contractStr = LocUtils.GetTermTranslationWithParameters("SponsorButtonTitle", new List<string>() { m_Fighter.GetSponsorName() });
                LocUtils.SetTranslatedStringOnUI(setup.m_Title, contractStr);

                Utils.SetObjectActive(m_FindSponsorButton, false);

                setup.SetData(this, m_Fighter.NumSponsorFightsRemaining,
                    m_Fighter.GetSponsorPay(ECardPlacement.UnderCard),
                    m_Fighter.GetSponsorPay(ECardPlacement.MainCard),
                    m_Fighter.GetSponsorPay(ECardPlacement.MainEvent));

                if (m_SponsorLogo != null)
                {
                    // The logo comes from the balance data's sponsor entry for the fighter's
                    // sponsor ID.
                    Sponsor sponsor = BalanceDatabase.Sponsors.GetSponsor(m_Fighter.GetSponsorID());
                    if (sponsor != null)
                    {
                        m_SponsorLogo.sprite = sponsor.GetSponsorLogo();
                        Utils.SetObjectActive(m_SponsorLogo.gameObject, true);
                    }
                    else
                    {
                        Utils.SetObjectActive(m_SponsorLogo.gameObject, true);
                    }
                }
            }
        }
    }

    public bool HasFighter()
    {
        return (m_Fighter != null);
    }

    /// <summary>
    /// Fills slot 0 with the league contract: fights remaining and the fighter's own pay for each
    /// card placement.
    /// </summary>
    private void SetupContractData()
    {
        RemainingAndPaySetup setup = m_RemainingSetups[0];

        if (setup != null && m_Fighter != null)
        {
            setup.SetData(this, m_Fighter.NumLeagueFightsRemaining,
                m_Fighter.UnderCardPay, m_Fighter.MainCardPay, m_Fighter.MainEventPay);
        }
    }

    /// <summary>
    /// Runs only when the fighter has a career goal; otherwise the goal panel keeps whatever it
    /// showed before. State 0 means in progress, 1 means no longer achievable and 2 means achieved.
    /// The progress slider is shown only if the goal has a percentage, and its value is updated
    /// only in the in-progress state. The reward labels are filled in every case.
    /// </summary>
    private void SetupGoal()
    {
        if (m_Fighter != null && m_Fighter.CareerGoal != null)
        {
            LocUtils.SetTranslatedStringOnUI(m_GoalDesc,
                m_Fighter.CareerGoal.GetText());

            Utils.SetObjectActive(m_GoalProgressSlider.gameObject,
                m_Fighter.DoesCareerGoalHavePercentage());

            if (m_Fighter.CareerGoal.Achieved)
            {
                SetGoalState(2); // We're both unachievable and done, but done takes priority.
            }
            else if (!m_Fighter.IsCareerGoalStilAchieveable())
            {
                SetGoalState(1);
            }
            else
            {
                SetGoalState(0);
                if (m_GoalProgressSlider != null)
                {
                    m_GoalProgressSlider.SetValue(m_Fighter.GetProgessPercentage());
                }
            }

            AddGoalEffects(m_Fighter.CareerGoal);
        }
    }

    /// <summary>
    /// Goal state panels in this order: in progress, unachievable, achieved.
    /// </summary>
    public GameObject[] m_GoalStates = new GameObject[3];
    /// <summary>
    /// Activates the panel at activeIndex and deactivates every other one. An index outside the
    /// array deactivates all of them.
    /// </summary>
    private void SetGoalState(int activeIndex)
    {
        for (int i = 0; i < m_GoalStates.Length; i++)
        {
            Utils.SetObjectActive(m_GoalStates[i], (i == activeIndex));
        }
    }

    /// <summary>
    /// Labels for the goal's rewards, filled from index 0 upward by AddGoalEffects.
    /// </summary>
    public TextMeshProUGUI[] m_GoalEffects = new TextMeshProUGUI[4];
    /// <summary>
    /// Looks up the goal's balance entry by index and writes one label for each non-zero reward, in
    /// the fixed order happiness, stat, popularity, gym reputation, packed from label 0. A goal
    /// with only popularity and gym reputation boosts fills labels 0 and 1 and blanks labels 2 and
    /// 3. Values within AlmostEquals of zero count as no reward.
    /// </summary>
    private void AddGoalEffects(FighterCareerGoal goal)
    {
        if (goal != null)
        {
            CareerGoal fighterGoal = BalanceDatabase.CareerGoals.GetCareerGoal(goal.CareerGoalIndex);
            if (fighterGoal != null)
            {
                int count = 0;
                if (!MathExtensions.AlmostEquals(fighterGoal.HappinessBoost, 0.0f))
                {
                    string happinessBoostStr = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectFighterHappiness, fighterGoal.HappinessBoost);
                    AddEffect(count, happinessBoostStr);
                    count++;
                }
                if (!MathExtensions.AlmostEquals(fighterGoal.StatBoost, 0.0f))
                {
                    string statBoostStr = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectFighterStatBoost, fighterGoal.StatBoost);
                    AddEffect(count, statBoostStr);
                    count++;
                }
                if (!MathExtensions.AlmostEquals(fighterGoal.PopularityBoost, 0.0f))
                {
                    string popularityBoostStr = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectFighterPopularityBoost, fighterGoal.PopularityBoost);
                    AddEffect(count, popularityBoostStr);
                    count++;
                }
                if (!MathExtensions.AlmostEquals(fighterGoal.GymRep, 0.0f))
                {
                    string gymRepBoostStr = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectGymRep, fighterGoal.GymRep);
                    AddEffect(count, gymRepBoostStr);
                    count++;
                }

                // Hide unused labels
                for (int i = count; i < m_GoalEffects.Length; i++)
                {
                    HideEffect(i);
                }
            }
        }
    }

    /// <summary>
    /// Indexes past the end of the array are ignored, so a shorter label array simply drops the
    /// later effects.
    /// </summary>
    private void AddEffect(int effectIndex, string effect)
    {
        if (effectIndex < m_GoalEffects.Length)
        {
            TextMeshProUGUI text = m_GoalEffects[effectIndex];
            if (text != null)
            {
                text.text = effect;
            }
        }
    }

    /// <summary>
    /// Clears the text rather than deactivating the label.
    /// </summary>
    private void HideEffect(int effectIndex)
    {
        if (effectIndex < m_GoalEffects.Length)
        {
            TextMeshProUGUI text = m_GoalEffects[effectIndex];
            if (text != null)
            {
                text.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// When returning from a screen opened from here (m_Mode is not Main), the base show is skipped
    /// and only the footer and header are rebuilt, so the entry transition is not replayed. All
    /// fighter data below is refreshed in either case.
    /// </summary>
    public override void Show(EScreen screenReplacing)
    {
        if (m_Mode != FighterScreenMode.Main)
        {
            SetupFooterButtons();
            SetupHeader();
        }
        else
        {
            base.Show(screenReplacing);
        }

        SetCanvasEnabled(true);

        if (m_Fighter != null)
        {
            m_FighterNameString = m_Fighter.NameFull;

            if (m_Header != null)
            {
                m_Header.SetFighter(m_Fighter, true);
            }

            ScreenBaseComponent.SetupFighterAgeHeightReach(m_Fighter, m_Age, m_Height, m_Reach);

            string missedWeight = LocUtils.GetTermTranslationWithUntranslatedParameters(
                m_FighterDetailsMissedWeightFormat, new List<string>() { m_Fighter.MissedWeight.ToString() });

            LocUtils.SetTranslatedStringOnUI(m_MissedWeightValue, missedWeight);

            string failedDrugTest = LocUtils.GetTermTranslationWithUntranslatedParameters(
                m_FighterDetailsPEDFailureFormat, new List<string>() { m_Fighter.FailedDrugTests.ToString() });

            LocUtils.SetTranslatedStringOnUI(m_FailedDrugTestValue, failedDrugTest);

            LocUtils.SetTranslatedStringOnUI(m_ContractTerms,
                LocUtils.GetPercentageString(m_Fighter.ContractPercentage));

            if (m_Tabs != null)
            {
                // Four tab buttons: 0 general, 1 stats, 2 goal, 3 skills.
                m_Tabs.SetNumButtonsEnabled(4);

                // Coming back from the skills, sponsors or nickname screen keeps the tab the
                // player had selected. Any other entry resets the selection to the stats tab for
                // prospects and the general tab for roster fighters.
                if ((screenReplacing != EScreen.SKILLS_LIST) && (screenReplacing != EScreen.SPONSORS) && (screenReplacing != EScreen.CHANGE_NICKNAME))
                {
                    m_Tabs.SelectButton(m_IsProspect ? 1 : 0);
                }

                m_Tabs.RefreshSelectionColour();
            }

            if (m_StreakInfo != null)
            {
                // The streak is hidden for fighters not on the player's roster and when the
                // current streak is 0.
                if (!m_Fighter.Fighter.IsPlayerFighter || m_Fighter.History.CurrentStreak == 0)
                {
                    Utils.SetObjectActive(m_StreakHolder, false);
                }
                else
                {
                    Utils.SetObjectActive(m_StreakHolder, true);

                    string streakString = (m_Fighter.History.WinningStreak ? m_WinningStreakFormat : m_LosingStreakFormat);
                    LocUtils.SetTranslatedStringOnUI(m_StreakInfo, streakString, false);
                    LocUtils.SetTranslatedStringOnUI(m_StreakInfoValue, m_Fighter.History.CurrentStreak.ToString());
                }
            }

            // The history button matches the guard in ShowFighterHistory, so it appears only for
            // player fighters.
            Utils.SetObjectActive(m_HistoryButton, m_Fighter.Fighter.IsPlayerFighter);

            // Sponsor data is filled before contract data; the two write separate slots, so
            // neither overwrites the other.
            SetupSponsorData();
            SetupContractData();

            SetupGoal();

            // The stat bars are left untouched when the fighter has no stats. Fitness comes from
            // the stats, while happiness and popularity come from the fighter info's UI values.
            if (m_Fighter.Fighter.Stats != null)
            {
                SetupDoubleStatBar(m_StrikingBars, "Striking",
                    m_Fighter.Fighter.GetStatForUI(EFighterStats.StrikingOffensive),
                    m_Fighter.Fighter.GetStatForUI(EFighterStats.StrikingDefensive));
                SetupDoubleStatBar(m_WrestlingBars, "Wrestling",
                    m_Fighter.Fighter.GetStatForUI(EFighterStats.WrestlingOffensive),
                    m_Fighter.Fighter.GetStatForUI(EFighterStats.WrestlingDefensive));
                SetupDoubleStatBar(m_GrapplingBars, "Grappling",
                    m_Fighter.Fighter.GetStatForUI(EFighterStats.GrapplingOffensive),
                    m_Fighter.Fighter.GetStatForUI(EFighterStats.GrapplingDefensive));
                SetupSingleStarBar(m_Fitness, "Fitness",
                    m_Fighter.Fighter.GetStatForUI(EFighterStats.Fitness));
                SetupSingleStarBar(m_Happiness, "Happiness", m_Fighter.HappinessForUI);
                SetupSingleStarBar(m_Popularity, "Popularity", m_Fighter.PopularityForUI);
            }

            SetupButtons();
        }

        // The flag must be computed before m_Mode is reset: the movement that follows Show
        // animates only for a fresh show in Main mode. The mode then returns to Main because this
        // screen is in front again, and the panel for the selected tab is shown.
        m_PlayShowMovement = (FighterScreenMode.Main == m_Mode);
        m_Mode = FighterScreenMode.Main;
        SetupVisibleContent();
    }

    /// <summary>
    /// Read by PlayShowMovement; set by SetupData and by every Show.
    /// </summary>
    bool m_PlayShowMovement = true;
    public override void PlayShowMovement(EScreen screenReplacing)
    {
        if (m_PlayShowMovement)
        {
            base.PlayShowMovement(screenReplacing);
        }
    }

    /// <summary>
    /// Skipped while another screen opened from here is on top, so this screen stays where it is
    /// underneath.
    /// </summary>
    public override void PlayHideMovement(EScreen screenReplacingThis)
    {
        if (m_Mode == FighterScreenMode.Main)
        {
            base.PlayHideMovement(screenReplacingThis);
        }
    }

    /// <summary>
    /// Both halves of each bar, offensive on the left and defensive on the right, use the positive
    /// slider colour.
    /// </summary>
    private void SetupDoubleStatBar(StatSliderDouble bar, string titleLabel, int statLeft, int statRight)
    {
        if (bar != null)
        {
            bar.Setup(titleLabel, statLeft, statRight, ColourPaletteType.SLIDER_FOREGROUND_POSITIVE, ColourPaletteType.SLIDER_FOREGROUND_POSITIVE);
        }
    }

    private void SetupSingleStarBar(StatSliderSingle bar, string titleLabel, int statValue)
    {
        if (bar != null)
        {
            bar.Setup(titleLabel, statValue, ColourPaletteType.SLIDER_FOREGROUND_POSITIVE);
        }
    }

    /// <summary>
    /// Only a real exit (Main mode) runs the base hide, resets the tabs to their initial selection
    /// and calls Retreat on the tutorial when it is in one of the listed stages that belong to this
    /// screen.
    /// </summary>
    public override void Hide(EScreen screenReplacingThis)
    {
        if (m_Mode == FighterScreenMode.Main)
        {
            base.Hide(screenReplacingThis);

            if(m_Tabs != null)
            {
                m_Tabs.m_CurrentSelected = m_Tabs.m_InitialSelected;
            }

            switch (TutorialManager.Stage)
            {
                case TutorialStage.SponsorFighter_Fighter:
                case TutorialStage.SponsorFighter_Sponsors:
                case TutorialStage.FighterStats:
                case TutorialStage.RecruitSecondFighter_Fighter:
                    TutorialManager.Retreat();
                    break;
            }
        }
    }

    /// <summary>
    /// Advances the tutorial if it is waiting for the return to main, and forces a proper hide if
    /// another screen is current. It then clears the fighter and shows the stored return screen.
    /// </summary>
    private void BackToPreviousScreen()
    {
        if (TutorialManager.Stage == TutorialStage.SponsorFighter_ReturnToMain)
        {
            TutorialManager.Advance();
        }

        // Must run before m_Fighter is cleared and the next screen is shown.
        TidyVisibilityIfHaveTo();

        m_Fighter = null;
        ScreenFlowManager.Instance.ShowScreen(m_ReturnScreen);
    }

    /// <summary>
    /// Runs only after the player confirms the query. Releasing a fighter with injury months
    /// remaining lowers gym reputation and the happiness of every roster fighter, using balance
    /// values that default to -0.5 each. The happiness effect text is then attached to the release
    /// tweet.
    /// </summary>
    private void ReleaseFighter()
    {
        string statusStr = string.Empty;
        // Check for injured fighters, to be released and replaced is a punishable offence
        if (m_Fighter.MonthsOfInjuryRemaining > 0)
        {
            float downFloat = BalanceDatabase.GetMiscBalanceFloat(-204751332, -0.5f);
            PlayerData.ModifyGymReputation(downFloat);
            TweetHelpers.MediaTweetFromRandomOutlet(-366045552,
                m_Fighter, null, null, TweetHelpers.GetFormattedTweetEffect(
                TweetHelpers.EffectType.TweetEffectGymRep, downFloat), (downFloat >= 0.0f));

            float downHappinessFloat = BalanceDatabase.GetMiscBalanceFloat(337611959, -0.5f);
            PlayerData.ModifyAllPlayerFightersHappiness(downHappinessFloat);

            statusStr = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectAllFighterHappiness, downHappinessFloat);
        }

        TweetHelpers.FighterTweet(-592983350, m_Fighter, statusStr, false);

        // Release the fighter, with verbose mode to check for under-card offers for the newly created vacancy
        PlayerData.ReleaseFighter(m_Fighter, true, true);

        TidyVisibilityIfHaveTo();

        // Returns to the weight class screen when it was the entry point; every other entry point
        // returns to main.
        if (m_ReturnScreen == EScreen.CHANGE_WEIGHTCLASSES)
        {
            ScreenFlowManager.Instance.ShowScreen(EScreen.CHANGE_WEIGHTCLASSES);
        }
        else
        {
            ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);
        }
    }

    /// <summary>
    /// Shows a yes/no modal in which only "Yes" calls ReleaseFighter. Whether the fighter is female
    /// is passed to the translation lookup along with the cached name.
    /// </summary>
    public void ReleaseFighterQuery()
    {
        if (m_Fighter != null)
        {
            string queryString =  LocUtils.GetTermTranslationWithParameters(
                "ReleaseFighterQuery",
                new List<string>() { m_FighterNameString }, m_Fighter.IsFemaleFighter());

            ModalWindow.ShowQuery(queryString, "No", null, "Yes", ReleaseFighter);
        }
    }

    /// <summary>
    /// When another screen is current (for example one opened from here), this screen was never
    /// fully hidden because m_Mode was not Main. Forcing Main and then calling Hide and
    /// PlayHideMovement performs the real hide before navigating away.
    /// </summary>
    private void TidyVisibilityIfHaveTo()
    {
        if (ScreenFlowManager.Instance.m_CurrentScreen != EScreen.FIGHTER_DETAILS)
        {
            m_Mode = FighterScreenMode.Main;
            Hide(m_ReturnScreen);
            PlayHideMovement(m_ReturnScreen);
        }
    }

    /// <summary>
    /// Advances the tutorial in its stats or second-recruit stage. The negotiation screen is told
    /// true for roster fighters and false for prospects.
    /// </summary>
    private void Negotiate()
    {
        if (TutorialManager.Stage == TutorialStage.FighterStats ||
            TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Fighter)
        {
            TutorialManager.Advance();
        }
        TidyVisibilityIfHaveTo();

        ScreenFlowManager.Instance.ShowFighterNegotiationScreen(m_Fighter, !m_IsProspect);
    }

    /// <summary>
    /// Opens negotiation only when the roster has room; otherwise it shows the full-roster message.
    /// </summary>
    public void RecruitProspect()
    {
        if (m_Fighter != null)
        {
            if (PlayerData.CanRecruitNewFighter())
            {
                Negotiate();
            }
            else
            {
                ModalWindow.ShowMessage("FullRosterMsg");
            }
        }
    }

    /// <summary>
    /// Requires a free roster slot. It picks one of two tweets depending on whether the fighter's
    /// current league is the local league, clears the returning flag and the injury months, and
    /// then goes straight to the fight offers.
    /// </summary>
    public void ReturnFromInjury()
    {
        if (m_Fighter != null)
        {
            if (PlayerData.CanRecruitNewFighter())
            {
                if (m_Fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
                {
                    TweetHelpers.FighterTweet(1262256128,
                        m_Fighter, string.Empty, true);
                }
                else
                {
                    TweetHelpers.FighterTweet(-1303590324,
                        m_Fighter, string.Empty, true);
                }

                m_Fighter.ReturningFromInjury = false;
                m_Fighter.MonthsOfInjuryRemaining = 0;
                ScreenFlowManager.Instance.ShowFightOffers(m_Fighter);
            }
            else
            {
                ModalWindow.ShowMessage("FullRosterMsg");
            }
        }
    }

    /// <summary>
    /// Player-only buttons are active for roster fighters and inactive for prospects; null entries
    /// are skipped.
    /// </summary>
    private void SetupButtons()
    {
        if (m_PlayerFighterOnlyButtons != null)
        {
            for (int i = 0; i < m_PlayerFighterOnlyButtons.Length; i++)
            {
                if (m_PlayerFighterOnlyButtons[i] != null)
                {
                    m_PlayerFighterOnlyButtons[i].SetActive(!m_IsProspect);
                }
            }
        }
    }

    /// <summary>
    /// When m_Mode is not Main, all three panels are hidden because another screen sits on top.
    /// Otherwise the panel for the selected tab is shown; selection 3 (skills) matches none of
    /// them, so all are hidden.
    /// </summary>
    private void SetupVisibleContent()
    {
        if (m_Tabs != null)
        {
            bool showTabs = (m_Mode == FighterScreenMode.Main);
            if (!showTabs)
            {
                SetVisibleTabs(false, false, false);
            }
            else
            {
                int currentSelected = m_Tabs.m_CurrentSelected;
                SetVisibleTabs(currentSelected == 0, currentSelected == 1, currentSelected == 2);
            }
        }
    }

    /// <summary>
    /// Roster fighters returning from injury get Back and Return From Injury. In the sponsor
    /// tutorial stage only the nickname button is offered, with no Back. Other roster fighters get
    /// Back and nickname, and prospects get Back and Recruit.
    /// </summary>
    public override void SetupFooterButtons()
    {
        bool playerFighter = !m_IsProspect;
        if (playerFighter)
        {
            if (m_Fighter.ReturningFromInjury)
            {
                FooterButtonsControl.SetDoubleButtons(
                    "Back", m_ReturnFromInjuryFighterLabel,
                    BackToPreviousScreen, ReturnFromInjury,
                    ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
            }
            else if (TutorialManager.Stage == TutorialStage.SponsorFighter_Fighter)
            {
                FooterButtonsControl.SetRHSButtonFull("FighterDetailsChangeNickname",
                    ChangeFighterNickname, ColourPaletteType.POSITIVE_BUTTON);
            }
            else
            {
                FooterButtonsControl.SetDoubleButtons(
                    "Back", "FighterDetailsChangeNickname",
                    BackToPreviousScreen, ChangeFighterNickname,
                    ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
            }
        }
        else
        {
            FooterButtonsControl.SetDoubleButtons(
                "Back", m_RecruitFighterLabel,
                BackToPreviousScreen, RecruitProspect,
                ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
        }
    }

    /// <summary>
    /// The default screen header is turned off; this screen shows its own FighterHeader instead.
    /// </summary>
    public override void SetupHeader()
    {
        ScreenHeaderControl.SetActive(false);
    }

    public void NegotiateContract()
    {
        Negotiate();
    }

    /// <summary>
    /// A fighter with no badges gets a message and the screen stays as it is. Otherwise the mode
    /// becomes Skills, the panels are hidden and the skills list opens, with this screen's return
    /// screen passed on.
    /// </summary>
    public void ShowSkills()
    {
        // no badges handling
        if (m_Fighter.Fighter.Badges.Count == 0)
        {
            ModalWindow.ShowMessage(
                LocUtils.GetTermTranslationWithParameters("NoBadgesMessage", new List<string>() { m_Fighter.NameFull }));
        }
        else
        {
            m_Mode = FighterScreenMode.Skills;
            SetupVisibleContent();

            ScreenFlowManager.Instance.ShowSkillsList(m_Fighter, m_ReturnScreen);
        }
    }

    /// <summary>
    /// The tutorial stage is checked twice. It is advanced if it is SponsorFighter_Fighter, and
    /// once the sponsors screen is open, the on-screen buttons are disabled if the stage is now
    /// SponsorFighter_Sponsors.
    /// </summary>
    public void ShowSponsors()
    {
        if (TutorialManager.Stage == TutorialStage.SponsorFighter_Fighter)
        {
            TutorialManager.Advance();
        }

        m_Mode = FighterScreenMode.Sponsors;
        SetupVisibleContent();

        TutorialPointerControl.Instance.Hide();

        ScreenFlowManager.Instance.ShowSponsorsScreen(m_Fighter);

        if (TutorialManager.Stage == TutorialStage.SponsorFighter_Sponsors)
        {
            DisableOnScreenButtons();
        }
    }

    /// <summary>
    /// Sets the mode first, so that showing the nickname screen does not trigger this screen's full
    /// hide.
    /// </summary>
    public void ChangeFighterNickname()
    {
        m_Mode = FighterScreenMode.ChangeNickname;
        SetupVisibleContent();

        ScreenFlowManager.Instance.ShowChangeNickname(m_Fighter);
    }

    private void SetVisibleTabs(bool genVis, bool stats, bool goal)
    {
        Utils.SetObjectActive(m_GeneralInfo, genVis);
        Utils.SetObjectActive(m_StatsObject, stats);
        Utils.SetObjectActive(m_GoalObject, goal);
    }

    /// <summary>
    /// Reads the tab the container has already selected. Tabs 0 to 2 switch panels in place and
    /// record the help tab; tab 3 opens the skills list and suppresses the re-show. If another
    /// screen opened from here is still current (mode not Main), picking a panel tab shows this
    /// screen again through the flow manager.
    /// </summary>
    public void TabClicked()
    {
        if (m_Tabs != null)
        {
            bool showScreen = true;
            switch (m_Tabs.m_CurrentSelected)
            {
                case 0:
                    ShowGeneralInfo();
                    DoTutorialCheck();
                    break;
                case 1:
                    ShowStats();
                    DoTutorialCheck();
                    break;
                case 2:
                    ShowGoal();
                    DoTutorialCheck();
                    break;
                case 3:
                    m_TabHelp = ETabHelp.Skills;
                    ShowSkills();
                    showScreen = false;
                    break;
            }

            if ((m_Mode != FighterScreenMode.Main) && (showScreen))
            {
                ScreenFlowManager.Instance.ShowScreen(EScreen.FIGHTER_DETAILS);
            }
        }
    }

    private void ShowGeneralInfo()
    {
        m_TabHelp = ETabHelp.General;
        SetVisibleTabs(true, false, false);
    }

    private void ShowStats()
    {
        m_TabHelp = ETabHelp.Stats;
        SetVisibleTabs(false, true, false);
    }

    private void ShowGoal()
    {
        m_TabHelp = ETabHelp.Goal;
        SetVisibleTabs(false, false, true);
    }

    /// <summary>
    /// The release button becomes interactable from SponsorFighter_ReturnToMain onward, and the
    /// find-sponsor button from SponsorFighter_FindSponsors onward. Both checks depend on the order
    /// of the tutorial stage enum.
    /// </summary>
    public override void ApplyTutorialRequirements()
    {
        base.ApplyTutorialRequirements();

        if (TutorialManager.Stage == TutorialStage.SponsorFighter_Fighter)
        {
            DisableOnScreenButtons();
        }

        if (m_ReleaseFighterButton != null)
        {
            if (TutorialManager.Stage < TutorialStage.SponsorFighter_ReturnToMain)
            {
                m_ReleaseFighterButton.interactable = false;
            }
            else
            {
                m_ReleaseFighterButton.interactable = true;
            }
        }

        if (m_FindSponsorButton != null)
        {
            var button = m_FindSponsorButton.GetComponent<Button>();
            if (button != null)
            {
                button.interactable = (TutorialManager.Stage >= TutorialStage.SponsorFighter_FindSponsors);
            }
        }
    }

    /// <summary>
    /// Only fighters on the player's roster have a history to open.
    /// </summary>
    public void ShowFighterHistory()
    {
        if (m_Fighter != null && m_Fighter.Fighter.IsPlayerFighter)
        {
            ScreenFlowManager.Instance.ShowFighterHistory(m_Fighter);
        }
    }
}
