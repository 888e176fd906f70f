/*
 * Switches the UI between screens. Every ScreenBaseComponent in the scene is gathered once, on
 * first use, and each canvas except the current screen's is disabled. ShowScreen hides the old
 * screen, shows the new one, plays slide movement only when the screen actually changes, and
 * reapplies tutorial state. The Show helpers find a screen by type, give it its data through a
 * setup call, and only then show it; each needs its screen present in the scene. Until Start runs,
 * ShowScreen only records the requested screen.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class ScreenFlowManager : Singleton<ScreenFlowManager>
{
    /// <summary>
    /// Set even before the scene starts; helpers pass it to screens as their return target.
    /// </summary>
    public EScreen              m_CurrentScreen = EScreen.MAIN;

    public float                m_AnimDuration = 0.25f;
    public Vector2              m_TweenStart = new Vector2(1080.0f, 0.0f);
    public Vector2              m_TweenStartMain = new Vector2(2160.0f, 0.0f);
    public Vector2              m_TweenHide = new Vector2(-1080.0f, 0.0f);
    public Vector2              m_TweenShowingTarget = Vector2.zero;
    public Ease                 m_AnimEaseIn = Ease.OutQuad;
    public Ease                 m_AnimEaseOut = Ease.InQuad;

    /// <summary>
    /// Null until FindScreens first runs; the list is then fixed, so screens created later are
    /// never found.
    /// </summary>
    private List<ScreenBaseComponent> m_Screens = null;
    private ScreenBaseComponent m_CurrentScreenBase = null;
    private PlayerStartScreen   m_PlayerStartScreen = null;
    private ShortLivedBacking   m_ShortLivedBacking = null;
    private bool                m_SceneStarted = false;

    protected ScreenFlowManager() { }

    void Start()
    {
        FindScreens();
        m_SceneStarted = true;

        // PlayerStartScreen.OnEnable has already chosen between a new game and the saved one
        if (PlayerData.HasExistingGame() && !PlayerData.Instance.m_NewGameEveryRun)
        {
            // Loads only when a save exists and the new-game-every-run option is off.
            PlayerData.Load();
        }
    }

    private void FindScreens()
    {
        if (m_Screens != null)
        {
            return;
        }

        // FindObjectsOfType finds active objects only. With no current screen yet, every gathered
        // canvas is disabled.
        m_Screens = new List<ScreenBaseComponent>(FindObjectsOfType<ScreenBaseComponent>());
        for (int screenIndex = 0; screenIndex < m_Screens.Count; ++screenIndex)
        {
            if (m_Screens[screenIndex] != m_CurrentScreenBase)
            {
                m_Screens[screenIndex].SetCanvasEnabled(false);
            }
        }

        // Inactive too: continuing a save has already put the new gym screen away (PlayerStartScreen.CleanUp)
        PlayerStartScreen[] startScreens = Resources.FindObjectsOfTypeAll<PlayerStartScreen>();
        if (startScreens.Length > 0)
        {
            m_PlayerStartScreen = startScreens[0];
        }

        // Only the first backing is kept; ShowShortLivedBacking does nothing if none was found.
        ShortLivedBacking[] backings = FindObjectsOfType<ShortLivedBacking>();
        if (backings.Length > 0)
        {
            m_ShortLivedBacking = backings[0];
        }
    }

    public ScreenBaseComponent FindScreenBaseForScreen(EScreen screen)
    {
        FindScreens();
        // Returns the first gathered screen of that type and skips destroyed entries; returns null
        // if none matches.
        for (int screenIndex = 0; screenIndex < m_Screens.Count; ++screenIndex)
        {
            ScreenBaseComponent s = m_Screens[screenIndex];
            if (s != null && s.ScreenType == screen)
            {
                return s;
            }
        }
        return null;
    }

    private T FindScreen<T>() where T : ScreenBaseComponent
    {
        FindScreens();
        for (int screenIndex = 0; screenIndex < m_Screens.Count; ++screenIndex)
        {
            // The first screen castable to T wins, so a subclass of T also matches.
            T s = m_Screens[screenIndex] as T;
            if (s != null)
            {
                return s;
            }
        }
        return null;
    }

    public void ShowScreen(EScreen screen)
    {
        // Before the scene has started (PlayerStartScreen.OnEnable continuing a save), only note the screen:
        // the save is not loaded yet, and Start shows it once it is
        if (!m_SceneStarted)
        {
            m_CurrentScreen = screen;
            return;
        }

        ScreenBaseComponent newScreen = FindScreenBaseForScreen(screen);
        // Captured before the fields change, so the old screen learns where the UI is going and
        // the new one where it came from.
        ScreenBaseComponent oldScreen = m_CurrentScreenBase;
        EScreen oldScreenType = m_CurrentScreen;

        if (oldScreen != null)
        {
            // Hide runs even when the same screen is shown again; only the movement is skipped
            // then.
            oldScreen.Hide(screen);
            oldScreen.UndoTutorialEffects();
            if (oldScreen != newScreen)
            {
                oldScreen.PlayHideMovement(screen);
            }
        }

        // Set before newScreen.Show, so a ShowScreen call made inside Show treats this screen as
        // the old one. If no screen has this type, the current screen becomes null and nothing is
        // shown.
        m_CurrentScreen = screen;
        m_CurrentScreenBase = newScreen;

        if (newScreen != null)
        {
            newScreen.Show(oldScreenType);

            // The screen's Show may have moved on to another screen already
            if (m_CurrentScreenBase != newScreen)
            {
                // Skips movement and tutorial setup here, because the nested call has already
                // handled the screen that replaced this one.
                return;
            }

            if (oldScreen != newScreen)
            {
                newScreen.PlayShowMovement(oldScreenType);
            }
            newScreen.ApplyTutorialRequirements();
        }

        HelpButtonControl.RefreshVisibility();
    }

    private void ShowScreen(ScreenBaseComponent screen)
    {
        // Goes by type, so if two components share a type, the first one gathered is shown, not
        // necessarily this one.
        ShowScreen(screen.ScreenType);
    }

    public void RefreshMainScreen()
    {
        // Repopulates every active fighter list, then refreshes the main screen, the header text
        // if a header exists, and the help button.
        FightersHorizontalList[] lists = FindObjectsOfType<FightersHorizontalList>();
        for (int listIndex = 0; listIndex < lists.Length; ++listIndex)
        {
            lists[listIndex].Populate();
        }

        MainScreen main = FindScreen<MainScreen>();
        if (main != null)
        {
            main.Refresh();
        }

        if (ScreenHeaderControl.Instance != null)
        {
            ScreenHeaderControl.RefreshText();
        }
        HelpButtonControl.RefreshVisibility();
    }

    public void ShowPlayerStartScreen(int startBoost)
    {
        FindScreens();

        // The saved game is cleared before the current screen is put away.
        PlayerData.ClearExistingGame();

        if (m_CurrentScreenBase != null)
        {
            m_CurrentScreenBase.Hide(EScreen.MAIN);
            m_CurrentScreenBase.UndoTutorialEffects();
            m_CurrentScreenBase.SetCanvasEnabled(false);
            // Nulled so a later ShowScreen does not hide it a second time.
            m_CurrentScreenBase = null;
        }
        FooterButtonsControl.Hide();

        if (m_PlayerStartScreen != null)
        {
            // Set before SetActive(true), so the boost is in place when Unity runs the screen's
            // OnEnable.
            m_PlayerStartScreen.SetStartBoost(startBoost);
            m_PlayerStartScreen.gameObject.SetActive(true);
        }
    }

    public void ShowShortLivedBacking()
    {
        FindScreens();
        if (m_ShortLivedBacking != null)
        {
            m_ShortLivedBacking.Show();
        }
    }

    //  Help, tutorial text and screenshots for the current screen

    public void ShowHelp()
    {
        // Only screens with a help tag show help; the tag is looked up under ScreenHelp/.
        if (m_CurrentScreenBase != null && m_CurrentScreenBase.HelpTextTag != string.Empty)
        {
            ModalWindow.ShowMessage("ScreenHelp/" + m_CurrentScreenBase.HelpTextTag, "Confirm", null, true);
        }
    }

    public bool ShowHelpButton()
    {
        return m_CurrentScreenBase != null && m_CurrentScreenBase.ShowHelpButton;
    }

    public bool ShowScreenshotButton()
    {
        return m_CurrentScreenBase != null && m_CurrentScreenBase.ShowScreenshotButton;
    }

    public string GetCurrentShareScreenshotText()
    {
        if (m_CurrentScreenBase != null)
        {
            return m_CurrentScreenBase.GetShareScreenshotText();
        }
        return string.Empty;
    }

    public string GetTutorialString(EScreen screen)
    {
        // The tutorial key is the enum name.
        return screen.ToString();
    }

    //  Fighters

    public void ShowFighterDetailsScreen(PlayerFighterInfo fighter, bool isProspect = false, bool keepReturnScreen = false)
    {
        FighterDetailsScreen screen = FindScreen<FighterDetailsScreen>();
        // keepReturnScreen keeps the screen's earlier return target instead of the screen being
        // left.
        screen.SetupData(fighter, keepReturnScreen ? screen.ReturnScreen : m_CurrentScreen, isProspect);
        ShowScreen(screen);
    }

    public void ShowFighterNegotiationScreen(PlayerFighterInfo fighter, bool isEmployee)
    {
        FighterSalaryNegotiationScreen screen = FindScreen<FighterSalaryNegotiationScreen>();
        screen.SetFighter(fighter, isEmployee);
        ShowScreen(screen);
    }

    public void ShowSkillsList(Coach coach)
    {
        SkillsListScreen screen = FindScreen<SkillsListScreen>();
        // A coach's skill list always returns to the coach details screen.
        screen.SetupCoachData(coach, EScreen.COACH_DETAILS);
        ShowScreen(screen);
    }

    public void ShowSkillsList(PlayerFighterInfo fighter, EScreen returnScreen)
    {
        SkillsListScreen screen = FindScreen<SkillsListScreen>();
        screen.SetupFighterData(fighter, returnScreen);
        ShowScreen(screen);
    }

    public void ShowSponsorsScreen(PlayerFighterInfo fighter)
    {
        SponsorsListScreen screen = FindScreen<SponsorsListScreen>();
        screen.SetupFighterData(fighter);
        ShowScreen(screen);
    }

    public void ShowGymSponsorsScreen()
    {
        SponsorsListScreen screen = FindScreen<SponsorsListScreen>();
        screen.SetupForGym();
        ShowScreen(screen);
    }

    public void ShowChangeNickname(PlayerFighterInfo fighter)
    {
        ChangeFighterNicknameScreen screen = FindScreen<ChangeFighterNicknameScreen>();
        screen.SetFighterData(fighter);
        ShowScreen(screen);
    }

    public void ShowFighterHistory(PlayerFighterInfo fighter)
    {
        FighterHistoryScreen screen = FindScreen<FighterHistoryScreen>();
        screen.SetFighter(fighter);
        ShowScreen(screen);
    }

    public void ShowProspects()
    {
        ShowScreen(EScreen.PROSPECT_LIST);
    }

    public void ScoutForProspects(int scoutingLevelIndex)
    {
        // Populate before show: Show rebuilds its list from the scouted prospects
        ScoutingResultsScreen screen = FindScreen<ScoutingResultsScreen>();
        screen.PopulateProspects(scoutingLevelIndex);
        ShowScreen(screen);
    }

    //  Contracts and fight offers

    public void ShowFightOffers(PlayerFighterInfo fighter, List<FightOffer> existingOffers = null)
    {
        FightOffersScreen screen = FindScreen<FightOffersScreen>();
        screen.SetFighter(fighter, existingOffers);
        ShowScreen(screen);
    }

    public void ShowLeagueOffersForFighter(PlayerFighterInfo fighter, Dictionary<int, ContractOffer> offers)
    {
        LeagueContractOffersScreen screen = FindScreen<LeagueContractOffersScreen>();
        screen.SetFighter(fighter, offers);
        ShowScreen(screen);
    }

    public void ShowLeagueContractNegotiation(PlayerFighterInfo fighter, ContractOffer offer, Dictionary<int, ContractOffer> offers)
    {
        LeagueContractOfferScreen screen = FindScreen<LeagueContractOfferScreen>();
        screen.SetupData(fighter, offer, offers);
        ShowScreen(screen);
    }

    public void ShowInvestmentScreen()
    {
        ShowScreen(EScreen.INVESTMENT_SCREEN);
    }

    //  Coaches

    public void ShowCoachDetailsScreen(Coach coach, bool isEmployee = false, bool returnToMain = false)
    {
        CoachDetailsScreen screen = FindScreen<CoachDetailsScreen>();
        // returnToMain forces the return target to the main screen.
        screen.SetupData(coach, returnToMain ? EScreen.MAIN : m_CurrentScreen, isEmployee);
        ShowScreen(screen);
    }

    public void ShowCoachNegotiationScreen(Coach coach, bool isEmployee, bool isFromDilemma)
    {
        CoachSalaryNegotiationScreen screen = FindScreen<CoachSalaryNegotiationScreen>();
        screen.SetCoach(coach, isEmployee, isFromDilemma);
        ShowScreen(screen);
    }

    public void ShowAvailableCoachesWithoutRepopulation()
    {
        HireCoachesScreen screen = FindScreen<HireCoachesScreen>();
        // Shows the existing list of coaches instead of generating a new one.
        screen.SetRepopulateOnOpen(false);
        ShowScreen(screen);
    }

    public void ShowAvailableCoachesWithoutRepopulationAndRemoveCoach(Coach coach)
    {
        HireCoachesScreen screen = FindScreen<HireCoachesScreen>();
        screen.SetRepopulateOnOpen(false);
        // Drops this coach from that list before it is shown.
        screen.RemoveCoach(coach);
        ShowScreen(screen);
    }

    public void ShowCrossTrainingOptionsScreen(CrossTrainingSelection selection)
    {
        CrossTrainingOptionsScreen screen = FindScreen<CrossTrainingOptionsScreen>();
        screen.SetupData(selection, m_CurrentScreen);
        ShowScreen(screen);
    }

    //  Month end

    public void ShowUpcomingEvents()
    {
        UpcomingEventsScreen screen = FindScreen<UpcomingEventsScreen>();
        // Reset to false on every open from here.
        screen.ShowAllFights = false;
        ShowScreen(screen);
    }

    //  Fight night

    public void TakeFightImpl(BoutAgreement agreement)
    {
        // The player's missed weight is checked first, so when both fighters miss, only the
        // player's case is shown; only a bout where neither misses goes straight to the tale of
        // the tape.
        if (agreement.PlayerFighterMissesWeight)
        {
            MissedWeightScreen screen = FindScreen<MissedWeightScreen>();
            screen.SetAgreement(agreement);
            ShowScreen(screen);
        }
        else if (agreement.OppFighterMissesWeight)
        {
            MissedWeightScreen screen = FindScreen<MissedWeightScreen>();
            screen.SetAgreementForOpponent(agreement);
            ShowScreen(screen);
        }
        else
        {
            ShowTaleOfTheTape(agreement, false);
        }
    }

    public void ShowTaleOfTheTape(BoutAgreement agreement, bool fromGameplan)
    {
        TaleOfTheTapeScreen screen = FindScreen<TaleOfTheTapeScreen>();
        screen.SetupData(agreement, fromGameplan);
        ShowScreen(screen);
    }

    public void ShowGamePlanScreen(PlayerFighterInfo playerFighter, Fighter opponent, BoutAgreement agreement)
    {
        GamePlanScreen screen = FindScreen<GamePlanScreen>();
        screen.SetupFighters(playerFighter, opponent, agreement);
        ShowScreen(screen);
    }

    public void ShowRoundScreen(PlayerFighterInfo playerFighter, Fighter opponent, BoutAgreement agreement, EFightIntensity intensity, EFightLocationPreference locationPref, int[] techniques)
    {
        RoundScreen screen = FindScreen<RoundScreen>();
        // Passing by ref lets SetupData reassign only this method's parameter, not the caller's
        // variable; the array itself is shared.
        screen.SetupData(playerFighter, opponent, agreement, intensity, locationPref, ref techniques);
        ShowScreen(screen);
    }

    public void ShowPostFightScreen(BoutAgreement agreement, bool wonFight, EFightResult resultType, int performanceBonus, float fighterPopChange)
    {
        PostFightScreen screen = FindScreen<PostFightScreen>();
        screen.SetupScreen(agreement, wonFight, resultType, performanceBonus, fighterPopChange);
        ShowScreen(screen);
    }

    public void ShowPostFightFeedbackScreen(BoutAgreement agreement, bool wonFight, EFightResult resultType, int performanceBonus, float fighterPopChange)
    {
        PostFightFeedbackScreen screen = FindScreen<PostFightFeedbackScreen>();
        screen.SetupScreen(agreement, wonFight, resultType, performanceBonus, fighterPopChange);
        ShowScreen(screen);
    }

    public void ShowFailedDrugTestScreen(PlayerFighterInfo fighter, BoutAgreement agreement, bool won)
    {
        FailedDrugTestScreen screen = FindScreen<FailedDrugTestScreen>();
        screen.SetFighter(fighter, agreement, won);
        ShowScreen(screen);
    }

    public void ShowInjuryScreen(BoutAgreement agreement, EInjuryBand injury)
    {
        InjuryScreen screen = FindScreen<InjuryScreen>();
        screen.SetupScreen(agreement, injury);
        ShowScreen(screen);
    }
}
